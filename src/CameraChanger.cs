/*
 * Points a SmoothFollow component on this object at one of three view targets. C cycles main, left
 * and rear, and keys 1, 2 and 3 jump straight to one of them. Once a TrailerConnected message
 * arrives, every choice uses the trailer variant of the same view, and the view goes back to main.
 */
using UnityEngine;

public class CameraChanger : MonoBehaviour {

private int currentCamera = 1;
public Transform mainCamera;
public Transform leftCamera;
public Transform rearCamera;
public Transform trailerMainCamera;
public Transform trailerLeftCamera;
public Transform trailerRearCamera;

private SmoothFollow cam;

private bool trailerConnected = false;



void Start () {
cam = gameObject.GetComponent<SmoothFollow>();
}

public void changeView(){
	if(currentCamera == 1){
		if(!trailerConnected){
			cam.target = leftCamera;
		} else {
			cam.target = trailerLeftCamera;
		}
		currentCamera = 2;
	} else if (currentCamera == 2){
	   if(!trailerConnected){
	   	cam.target = rearCamera;
		} else {
			cam.target = trailerRearCamera;
		}
		currentCamera = 3;
	} else if(currentCamera == 3){
		if(!trailerConnected){
			cam.target = mainCamera;
		} else {
			cam.target = trailerMainCamera;
		}
		currentCamera = 1;
	}
}

void checkCamChange(){
	if(Input.GetKeyDown(KeyCode.Alpha1)){
		if(!trailerConnected){
			cam.target = mainCamera;
		} else {
			cam.target = trailerMainCamera;
		}
		currentCamera = 1;
	}else if(Input.GetKeyDown(KeyCode.Alpha2)){
		 if(!trailerConnected){
	            cam.target = leftCamera;
		 }else{
		 	cam.target = trailerLeftCamera;
		 }
	       currentCamera = 2;
	}else if(Input.GetKeyDown(KeyCode.Alpha3)){
		if(!trailerConnected){
		cam.target = rearCamera;
		}else{
			cam.target = trailerRearCamera;
		}
		currentCamera = 3;
	}	
}

void Update(){
	if(Input.GetKeyDown(KeyCode.C)){
		changeView();
	}
	
	// Runs after the C check, so a number key pressed in the same frame decides the final view.
	checkCamChange();
}

void TrailerConnected(){
	cam.target = trailerMainCamera;
	currentCamera = 1;
	trailerConnected = true;
}
}
