/*
 * Reports a crash to the car when the trailer hits an obstacle tag, and hides its support feet
 * when it receives the connected message.
 */
using UnityEngine;

public class Trailer : MonoBehaviour {
	
	private Car carScript;
	public GameObject feet;

	private void Awake()
	{
		carScript = GameObject.FindGameObjectWithTag(Globals.Tags.CAR).GetComponent<Car> ();
	}

	void TrailerConnected()
	{
		if(feet != null)
		{
			feet.SetActive(false);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		string colTag = col.gameObject.tag;
		
		if(colTag == "cone" || colTag == "baricade" || colTag == "fence" || colTag == "pole" 
				|| colTag == "car" || colTag == "block" || colTag == "pipe")
		{
			carScript.Crashed();
		}
	}
}
