/*
 * Marks the car, the trailer or both as parked on Game when enough tagged sensor points lie inside
 * this object's collider bounds and the object is nearly still. The flags are rewritten every
 * frame, so moving off or speeding up clears them again.
 */
using UnityEngine;

public class Garage : MonoBehaviour 
{
	public bool parkCar;
	public bool parkTrailer;

	Game gameScript;
	GameObject car;
	GameObject[] csens;
	GameObject trailer;
	GameObject[] tsens;

	// Use this for initialization
	void Start () 
	{
		gameScript = GameObject.FindGameObjectWithTag(Globals.Tags.GAME).GetComponent<Game>();
		car = GameObject.FindGameObjectWithTag(Globals.Tags.CAR);
		csens = GameObject.FindGameObjectsWithTag(Globals.Tags.CAR_SENSOR);

		trailer = GameObject.FindGameObjectWithTag(Globals.Tags.TRAILER);
		tsens = GameObject.FindGameObjectsWithTag(Globals.Tags.TRAILER_SENSOR);

		// parkCar takes precedence, so a garage set to park both only checks the car.
		if(parkCar)
		{
			parkTrailer = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(parkCar)
		{
			int cInBound = 0;
			
			if(car)
			{
				Bounds cpbound = collider.bounds;
				
				foreach(GameObject sensor in csens)
				{
					if(cpbound.Contains(sensor.transform.position))
					{
						cInBound++;
					}
				}
				
				// Four car sensors must be inside. Speed is m/s times 3.6, so anything below 0.5
				// km/h counts as stopped.
				if(cInBound >= 4)
				{
					float carSpeed = car.rigidbody.velocity.magnitude * 3.6f;
					if(carSpeed < 0.5f)
					{
						gameScript.carParked = true;
					}
					else
					{
						gameScript.carParked = false;
					}
				}
				else
				{
					gameScript.carParked = false;
				}
					
			}
		}
		
		if(parkTrailer)
		{
			int tInBound = 0;
			if(trailer)
			{
				Bounds tpbound = gameObject.collider.bounds;
				
				foreach(GameObject sensor in tsens)
				{
					if(tpbound.Contains(sensor.transform.position))
					{
						tInBound++;
					}
				}
				
				// The trailer needs five of its sensors inside, one more than the car.
				if(tInBound >= 5)
				{
					float trailerSpeed = trailer.rigidbody.velocity.magnitude * 3.6f;
					if(trailerSpeed < 0.5f)
					{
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
}
