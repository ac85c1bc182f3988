/*
 * Tints this spot while the trailer's rigidbody is inside its trigger. Each frame it sets
 * Game.trailerParked when at least four trailer sensors are within its bounds and the trailer
 * moves slower than 0.5 km/h.
 */
using UnityEngine;

public class TrailerParkingSpot : MonoBehaviour {


	bool parked;
	int tInBound;
	Game gameScript;
	
	GameObject trailer;
	GameObject[] tsens;
	Bounds tpbound;
	float trailerSpeed;

	public Color normalColor;
	public Color triggerColor;
	public Color ParkColor;
	
	// Use this for initialization
	void Start ()
	{
		gameScript = GameObject.FindGameObjectWithTag(Globals.Tags.GAME).GetComponent<Game>();
		trailer = GameObject.FindGameObjectWithTag(Globals.Tags.TRAILER);
        Debug.Log ("Name : " + trailer.name);
		tsens = GameObject.FindGameObjectsWithTag(Globals.Tags.TRAILER_SENSOR);
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.attachedRigidbody.tag == Globals.Tags.TRAILER)
		{
		    renderer.material.color = triggerColor;
		}  
	
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.attachedRigidbody.tag == Globals.Tags.TRAILER)
		{
			renderer.material.color = normalColor;
		}
	}	
	
	// Update is called once per frame
	void Update ()
	{
		if(trailer != null)
		{
			tpbound = collider.bounds;
			tInBound = 0;

			foreach(GameObject sensor in tsens)
			{
				if(tpbound.Contains(sensor.transform.position))
				{
					tInBound++;
				}
			}

			if(tInBound >= 4)
			{
				trailerSpeed = trailer.rigidbody.velocity.magnitude * 3.6f;
				if(trailerSpeed < 0.5f)
				{
					// Once parked, the colour stays ParkColor until the trailer leaves the
					// trigger, even if it starts moving again.
					renderer.material.color = ParkColor;
					gameScript.trailerParked = true;
				}
				else
				{
					gameScript.trailerParked = false;
				}
			}
			else
			{
				gameScript.trailerParked = false;
			}
		}
	}
}
