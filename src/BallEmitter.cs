/*
 * Spawns the prefab at this object's position and rotation on start and then every emitTime
 * seconds, destroying each copy destroyTime seconds after it appears.
 */
using UnityEngine;

public class BallEmitter : MonoBehaviour {
	
	public GameObject movingBallPrefab;
	public float emitTime;
	public float destroyTime;
	
	private float currEmitTime;
	
	void Start(){
		Emit();
	}
	
	void Update () {
		currEmitTime -= Time.deltaTime;
		if(currEmitTime <= 0.0f){
			Emit();
		}
	}
	
	private void Emit(){
		GameObject instance = (GameObject)Instantiate(movingBallPrefab,transform.position,transform.rotation);
		Destroy(instance,destroyTime);
		currEmitTime = emitTime;
	}
	
}
