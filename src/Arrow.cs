using UnityEngine;

/// <summary>
/// Points the way: Game sets the target to the current objective, and the arrow turns to face it
/// every frame.
/// </summary>
public class Arrow : MonoBehaviour {

	public Transform target;

	void Update(){
		if(target){
			transform.LookAt(target);
		}
	}
}
