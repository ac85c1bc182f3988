/*
 * Lowers a cargo body's centre of mass and tells the car it lost cargo whenever it hits anything
 * but a trailer or crate.
 */
using UnityEngine;

public class Cargo : MonoBehaviour
{
	private Car carScript;

	private void Awake()
	{
		rigidbody.centerOfMass = new Vector3(0.0f, -0.35f, 0.0f);
		carScript = GameObject.FindGameObjectWithTag (Globals.Tags.CAR).GetComponent<Car> ();
	}

	private void OnCollisionEnter(Collision col){
		string colTag = col.gameObject.tag;
		if(colTag != "trailer" && colTag != "crate" && carScript != null)
		{
			carScript.LostObject();
		}
	}
}
