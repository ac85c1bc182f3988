/*
 * Works like a parking spot but acts as a milestone. While not complete, it fades the beacon and
 * checks for four car sensors inside its bounds, a speed below 0.5 km/h and the car's forward
 * within 20 degrees of this object's up axis. When these hold and clearing is allowed, it takes
 * ParkColor and calls OnParkMilestone on the Game each frame. An OnMilestoneComplete message stops
 * the checks and removes the object a second later.
 */
using UnityEngine;

public class CarParkingSpotWaypoint : MonoBehaviour {
	
	private bool complete = false;
	
	Game gameScript;
	
	GameObject car;
	
	GameObject[] csens;
	int cInBound;
	Bounds cpbound;

	float carSpeed;
	float angleBetweenBoth;
	
	public Color normalColor;
	
	public Color triggerColor;
	
	public Color ParkColor;
	
	public Renderer beacon;
	
	public float beaconHideDistance;
	public float beaconFadeDistance;
	
	bool useBeacon = false;
	Color beaconTransparency;
	float beaconStartAlpha;
	
	void Start(){
		gameScript = GameObject.FindGameObjectWithTag(Globals.Tags.GAME).GetComponent<Game>();
	
		car = GameObject.FindGameObjectWithTag(Globals.Tags.CAR);

		csens = GameObject.FindGameObjectsWithTag(Globals.Tags.CAR_SENSOR);
		
		renderer.material.color = normalColor;
		
		//Determine if beacon has been assigned.
		useBeacon = (beacon != null) ? true : false;
		
		if(useBeacon){
			beaconTransparency = beacon.material.color;
			beaconStartAlpha = beaconTransparency.a;
		}
	}
	
	/// <summary>
	/// Tints on any entering collider, not only the car's.
	/// </summary>
	void OnTriggerEnter(Collider col){
		renderer.material.color = triggerColor;
	}
	void OnTriggerExit(Collider col){
		renderer.material.color = normalColor;
	}
	
	void OnMilestoneComplete(){
		complete = true;
	}
	
	void Update(){
		
		if(!complete){
		
		handleParking();
		
		}else{
		
		Destroy(gameObject, 1.0f);
		
		}
	}
	
	void handleParking(){
		//Handle beacon.
		if(useBeacon){
			float distance = Vector3.Distance(car.transform.position, transform.position);
			
			if(distance <= beaconFadeDistance){	
				if(distance < beaconHideDistance){
					beacon.enabled = false;
				}else{
					if(!beacon.enabled){
						beacon.enabled = true;
					}
					beaconTransparency.a = Mathf.Clamp(Mathf.InverseLerp(beaconHideDistance, beaconFadeDistance, distance), 0, beaconStartAlpha);
					beacon.material.color = beaconTransparency;
				}
			}
		}
		
	
		if(car != null){
			//Skip if there's no car.
			
			cpbound = collider.bounds;
			
			cInBound = 0;
			
			foreach(GameObject sense in csens){
				if(cpbound.Contains(sense.transform.position)){
					cInBound += 1;
				}
			}
			
			if(cInBound >= 4){

				carSpeed = car.rigidbody.velocity.magnitude*3.6f;

				// Uses the full 3D angle to this object's up axis, so a car pointing exactly along
				// it gives 0.
				angleBetweenBoth = Vector3.Angle(car.transform.forward, transform.up);
				
				if(carSpeed < 0.5f && angleBetweenBoth < 20){
					
					// if all four corners are in range... and we havent recived the win message yet from game script.
					if(gameScript.CanClearLevel)
					{
					renderer.material.color = ParkColor;
					
					
					//Parking milestone					
					gameScript.OnParkMilestone();
					
					
					}
				}
				
				
			}
		}
	}
}
