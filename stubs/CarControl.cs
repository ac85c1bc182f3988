// Stand-in for the vehicle-physics asset's CarControl, which Car drives in edy mode. It only
// holds the inputs that Car sets; the asset's own wheel physics is not rebuilt here.
using UnityEngine;

public class CarControl : MonoBehaviour {
	public int gearInput;
	public float motorInput;
	public float brakeInput;
	public float steerInput;
	public float handbrakeInput;
}
