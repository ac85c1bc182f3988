// Stand-in for the engine's standard camera-follow script: CameraChanger sets what it follows.
// With no renderer here, the camera itself is not moved.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
}
