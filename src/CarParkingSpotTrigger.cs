/*
 * When the car, or a collider whose parent has the car tag, enters and the Game allows clearing,
 * destroys the first child and sets carParked.
 */
using UnityEngine;

public class CarParkingSpotTrigger : MonoBehaviour {
	
	Game gameScript;
	
	void Start(){
		gameScript = GameObject.FindGameObjectWithTag(Globals.Tags.GAME).GetComponent<Game>();
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag == Globals.Tags.CAR || (col.transform.parent != null && col.transform.parent.tag == Globals.Tags.CAR)){
			if(gameScript.CanClearLevel)
			{
			Destroy(transform.GetChild(0).gameObject);
				
			gameScript.carParked = true;
			}
		}
	}
}
