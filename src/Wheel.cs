using UnityEngine;

public class Wheel : MonoBehaviour
{	
	public WheelCollider wCollider;
	float wheelRotation;
	public float sus = 0.1f;
	// Use this for initialization
	void Awake ()
	{
		wheelRotation = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = wCollider.transform.position;
		// The spin is applied about the local X axis, followed by the steer angle about Y.
		transform.rotation = wCollider.transform.rotation * Quaternion.Euler(wheelRotation, wCollider.steerAngle, 0);

		// rpm times 360 over 60 gives degrees per second; 60 rpm is 360 degrees per second.
		wheelRotation += (wCollider.rpm * 360.0f) / 60.0f * Time.deltaTime;
	}
}
