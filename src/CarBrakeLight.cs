/*
 * Mirrors the car's IsBraking flag onto two brake lights every frame; the car is found by tag in
 * Awake, and both lights start off.
 */
using UnityEngine;

public class CarBrakeLight : MonoBehaviour {

	private Car carScript;

	public Light bLight1;
	public Light bLight2;

	void Awake(){
		carScript = GameObject.FindGameObjectWithTag(Globals.Tags.CAR).GetComponent<Car>();
		bLight1.enabled = false;
		bLight2.enabled = false;
	}

	void Update () {

		if(carScript.IsBraking){
			bLight1.enabled = true;
			bLight2.enabled = true;
		}else{
			bLight1.enabled = false;
			bLight2.enabled = false;
		}
	}
}
