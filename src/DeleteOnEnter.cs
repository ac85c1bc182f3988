/*
 * When any collider enters, removes the first child and loads the next scene two seconds later;
 * PageUp, PageDown and R jump forward, jump back or reload.
 */
using UnityEngine;

public class DeleteOnEnter : MonoBehaviour {
	void OnTriggerEnter(Collider col){
		Debug.Log("Parked");
		Destroy(transform.GetChild(0).gameObject);
		Invoke("NextLevel",2.0f);
	}
	//Debugging
	void Update(){
		if(Input.GetKeyDown(KeyCode.PageUp)){
			NextLevel();
		}
		if(Input.GetKeyDown(KeyCode.PageDown)){
			PrevLevel();
		}
		if(Input.GetKeyDown(KeyCode.R)){
			ResetLevel();
		}
	}
	private void ResetLevel(){
		Application.LoadLevel(Application.loadedLevel);
	}
	private void NextLevel(){
		// Wraps around: with 5 scenes, index 4 goes to 0, and PrevLevel from 0 goes to 4.
		if(Application.loadedLevel < Application.levelCount - 1){
			Application.LoadLevel(Application.loadedLevel+1);
		}else{
			Application.LoadLevel(0);
		}
	}
	private void PrevLevel(){
		if(Application.loadedLevel != 0){
			Application.LoadLevel(Application.loadedLevel-1);
		}else{
			Application.LoadLevel(Application.levelCount - 1);
		}
	}
}
