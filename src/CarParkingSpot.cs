/*
 * Decides each frame whether the car is parked in this spot. That needs at least four objects
 * tagged as car sensors inside the spot's collider bounds, a speed under 0.5 km/h and a heading
 * within 70 degrees of the spot's. When this holds and the Game allows clearing, the spot turns
 * ParkColor and Game.carParked is set; failing the position, speed or heading test clears it.
 * Entry and exit of the car or its child colliders switch the tint, and an optional beacon fades
 * out as the car closes in.
 */
using UnityEngine;


public class CarParkingSpot: MonoBehaviour {
	private bool parked = false;
	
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
	
	
	void OnTriggerEnter(Collider col){
	
		Transform colTrans = col.transform.parent;
		// A child collider counts as the car when its direct parent carries the car tag.
		bool inParent = colTrans != null ? colTrans.tag == Globals.Tags.CAR : false;
			
		if(col.tag == Globals.Tags.CAR || inParent){
			renderer.material.color = triggerColor;
		}
	}
	void OnTriggerExit(Collider col){

		Transform colTrans = col.transform.parent;
		bool inParent = colTrans != null ? colTrans.tag == Globals.Tags.CAR : false;
			
		if(col.tag == Globals.Tags.CAR || inParent){
			renderer.material.color = normalColor;
		}
	}
	
	
	void Update(){
		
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
					// Alpha runs from 0 at beaconHideDistance to 1 at beaconFadeDistance, capped
					// at the starting alpha: hide 5, fade 15 and distance 10 give 0.5.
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

				// Multiplying m/s by 3.6 gives km/h.
				carSpeed = car.rigidbody.velocity.magnitude*3.6f;

				// Shortest difference of the two yaw values: 350 and 10 give 20.
				angleBetweenBoth = Mathf.Abs(Mathf.DeltaAngle(car.transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.y));
				
				if(carSpeed < 0.5f && angleBetweenBoth < 70){
					
					// if all four corners are in range... and we havent recived the win message yet from game script.
					if(gameScript.CanClearLevel)
					{
					renderer.material.color = ParkColor;
						
					gameScript.carParked = true;
					
					}
				}else{
					
	
					gameScript.carParked = false;
				
				}
				
				
			}else{
				gameScript.carParked = false;
			}
		}
	}
}
