/*
 * Raises and lowers a barrier with the paused clip named idle. After timeToWaitDown it plays from
 * the start to the halfway point and holds there as up. After timeToWaitUp it plays on to near the
 * end and holds as down.
 */
using UnityEngine;

public class Barrier : MonoBehaviour {
	
	public float timeToWaitUp;
	public float timeToWaitDown;
	
	private float timer;
	
	private bool isUp;
	private bool isMoving;
	
	private AnimationState anim;
	
	void Start () {
		anim = animation["idle"];
		anim.speed = 0.0f;
		anim.normalizedTime = 0.0f;
		timer = timeToWaitDown;
	}
	
	void Update () {
		
		if(isUp){
			if(isMoving){
				anim.speed = 1.0f;
				if(anim.normalizedTime >= 0.99f){
					anim.speed = 0.0f;
					isMoving = false;
					isUp = false;
					timer = timeToWaitDown;
				}
			}else{
				timer -= Time.deltaTime;
				if(timer <= 0.0f){
					isMoving = true;
				}
			}
			
		}else{
			if(isMoving){
				anim.speed = 1.0f;
				if(anim.normalizedTime >= 0.5f){
					anim.speed = 0.0f;
					isMoving = false;
					isUp = true;
					timer = timeToWaitUp;
				}
			}else{
				timer -= Time.deltaTime;
				if(timer <= 0.0f){
					isMoving = true;
					// Rewinding here makes every raise start from the clip's beginning.
					anim.normalizedTime = 0.0f;
				}
			}
		}
	}
}
