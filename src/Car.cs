/*
 * Turns player input into vehicle motion and tracks how a run ends. Each FixedUpdate reads the
 * sign of the body's local forward velocity and refreshes touch and WASD input. It then either
 * drives the six WheelColliders directly through handleSpeed and handleTurning or, with edyMode
 * set, writes gear, motor, brake and steer inputs to edyCar. Update tries the trailer hookup and
 * treats a tilt over 35 degrees as a crash. Collision and trigger callbacks add damage, set sand
 * drag and ride moving platforms, and the end flags stop driving input and hide the touch buttons.
 */
using UnityEngine;

public class Car : MonoBehaviour{
	public WheelCollider frontRight;
	public WheelCollider frontLeft;
	
	public WheelCollider rearFRight;
	public WheelCollider rearFLeft;
	public WheelCollider rearRRight;
	public WheelCollider rearRLeft;

	public bool gameHasTrailer = false;
	
	public float maxSpeed = 5.0f;
	public float maxAngle;
	public float turnSpeed;
	public float maxTorque;
	public float currentSpeed = 0.0f;
	public bool movingForward = false;
	
	/// <summary>
	/// Fraction of brakeTorque used when input opposes current motion, while autoBrakeFactor is the
	/// fraction held while coasting; with brakeTorque 100 these give 30 and 10.
	/// </summary>
	public float brakeFactor = 0.3f;
	public float autoBrakeFactor = 0.1f;
	
	public float autoconnectDistance = 15.0f;
	
	public bool IsBraking; 

	[HideInInspector]
	private float wheelAngle = 0.0f;
	
	public int brakeTorque = 0;
	
	
	/// <summary>
	/// End-of-run flags: any of lostObj, crashed, outOfTime or clear stops throttle and steering
	/// input, and clear also makes handleSpeed hold full brakeTorque.
	/// </summary>
	[HideInInspector]
	public bool lostObj = false;
	[HideInInspector]
	public bool crashed = false;
	[HideInInspector]
	public bool outOfTime = false;
	[HideInInspector]
	public bool clear = false;
	[HideInInspector]
	public bool pause = false;

	/// <summary>
	/// Set each physics step from local forward velocity with a dead zone of 0.01 on either side,
	/// so a nearly still car reads None.
	/// </summary>
	public enum CarState {None, Forward, Reverse};
	private CarState _state;

	Game gameScript;
	public GameSounds sounds;
	GameObject guideObj;
	GameObject hookObj;
	GameObject trailer;
	GameObject cameraObj;
	
	Guide guideScript;
	
	bool isConnected = false;
	
	
	//Touch Control Varibles
	[HideInInspector]
	public GUITexture gasButton;
	[HideInInspector]
	public GUITexture brakeButton;
	[HideInInspector]
	public GUITexture leftTurnButton;
	[HideInInspector]
	public GUITexture rightTurnButton;
	[HideInInspector]
	public GUITexture camButton;
	[HideInInspector]
	public GUITexture muteButton;
	
	private bool touchEnabled = false;
	
	/// <summary>
	/// Holds -1, 0 or 1, rebuilt every FixedUpdate from W/S/A/D and then overridden by any touched
	/// button.
	/// </summary>
	public int motorInputTouch = 0;
	public int steerInputTouch = 0;
	
	public bool IsReversing{
		get{
			return _state == CarState.Reverse;
		}
	}
	
	// Damage
	public bool UseDamage = true;
	public int MaxDamage = 5;

	/// <summary>
	/// In edyMode this averages the two front colliders' steer angles; otherwise it returns the
	/// eased wheelAngle.
	/// </summary>
	public float WheelAngle{
		get{
			return edyMode ? (frontRight.steerAngle + frontLeft.steerAngle) / 2.0f : wheelAngle;
		}
	}


	float vertAxis = 0;
	float horzAxis = 0;
	int currentDamage = 0;
	/// <summary>
	/// Damage as a fraction of MaxDamage: 3 hits out of 5 gives 0.6.
	/// </summary>
	[HideInInspector]
	public float CurrentDamage{
		get{
			return (float)currentDamage / MaxDamage;
		}
	}
	public AnimationCurve turnSpeedCurve;
	
	public bool edyMode = false;
	public CarControl edyCar;
	private float GEARSPEEDMIN = 0.2f;
	private bool m_bBrakeRelease = false;
	private bool m_bAccelRelease = false;

	public GameObject advertObject;
	public float dragValueInSand = 25.0f;
	public int advertEveryX= 4;
    /// <summary>
    /// Static, so the collision count toward the next advert is shared by all cars and carries over
    /// level loads.
    /// </summary>
    public static int crashes = 0;

	void Start(){
		advertObject = GameObject.Find("AdmobAdListener");
		
		// Car should be a bit bottom heavy.
		rigidbody.centerOfMass = new Vector3(0.0f, -0.05f, 0.0f);
		
		GameObject ga = GameObject.FindGameObjectWithTag(Globals.Tags.GAME);
        gameScript = ga == null ? null : ga.GetComponent<Game>();
		cameraObj = GameObject.FindGameObjectWithTag(Globals.Tags.MAIN_CAMERA);
		trailer = GameObject.FindGameObjectWithTag(Globals.Tags.TRAILER);
		guideObj = GameObject.FindGameObjectWithTag(Globals.Tags.GUIDE);
		sounds = gameScript.sounds;
		currentDamage = 0;
	if(guideObj != null) {
		guideScript = guideObj.GetComponent<Guide>();
		}
		hookObj = GameObject.FindGameObjectWithTag(Globals.Tags.HOOK);
		
		touchEnabled = true;
		isConnected = false;
	}
	
	
	
	void FixedUpdate(){
		currentSpeed = rigidbody.velocity.magnitude;
		
		float reverseCheck = transform.InverseTransformDirection(rigidbody.velocity).z;
		if ( reverseCheck > 0.01f ){
			_state = CarState.Forward;
		}else if ( reverseCheck < -0.01f ){
			_state = CarState.Reverse;
		}else{
			_state = CarState.None;
		}
		
		// Speed is signed from here on: the magnitude is negated when local forward velocity is
		// below -0.00001, so rolling back at 2 m/s gives -2.
		movingForward =	(transform.InverseTransformDirection(rigidbody.velocity).z >= -0.00001); 
		
		if(!movingForward){
			currentSpeed = -currentSpeed;
		}
		
		// Cleared every step so it stays true only while a branch below is braking against motion;
		// the brake lights read it.
		IsBraking = false;
		
		handleTouches();

		if ( !edyMode ){
			handleSpeed();
			handleTurning();
		}
		else{
			handleEdyInput2();
		}
	}
	
	void applyFrictionCurves(){
	}
	
	void handleSpeed(){
		// Holding C, or any end state that set clear, locks all wheels with full brake and no
		// drive.
		if(Input.GetKey(KeyCode.C) || clear){
			allTyres_ApplyBrakeTorque(brakeTorque);
			allTyres_ApplyMotorTorque(0.0f);
		}else{
			
			vertAxis = Input.GetAxis("Vertical"); //get the Vertical (throttle) values from key presses. Either up/down or w/s keys.
			
			if(motorInputTouch != 0){
				vertAxis = motorInputTouch;
			}
			
			if(vertAxis != 0 && !crashed && !lostObj && !outOfTime && !clear){
				if(vertAxis > 0.0f){
					//w or up key was pressed so we want to go forward		
					if(_state == CarState.Forward || _state == CarState.None){
						allTyres_ApplyBrakeTorque(0);
						// Torque scales with the step length: maxTorque 1000, full throttle and a
						// 0.02 s step give 20 on each wheel.
						allTyres_ApplyMotorTorque(maxTorque*vertAxis*Time.fixedDeltaTime);
					}else{
						// Pressing forward while rolling backward brakes instead of driving; the
						// reverse branch below mirrors this.
						allTyres_ApplyBrakeTorque((brakeTorque*brakeFactor));
						allTyres_ApplyMotorTorque(0);
						IsBraking = true;
					}
				}else{
					//s or z 'down' key pressed so we want to reverse
					if(_state == CarState.Forward){
						allTyres_ApplyBrakeTorque(brakeTorque*brakeFactor);	
						allTyres_ApplyMotorTorque(0);
						IsBraking = true;
					}else{
						allTyres_ApplyBrakeTorque(0);
						allTyres_ApplyMotorTorque(maxTorque*vertAxis*Time.fixedDeltaTime); //maxTorque*vertical(input from 0-1 determining foward/back)*deltaTime(diff in time between last frames update...used to improve acceleration while FPS rises/falls)
					}
				}
			}else{
				allTyres_ApplyBrakeTorque(brakeTorque*autoBrakeFactor);	
				allTyres_ApplyMotorTorque(0);
			}
		}
	}
	
	void handleTurning(){
		// The steering rate comes from the curve at the signed speed, so reversing samples
		// negative x values.
		turnSpeed = turnSpeedCurve.Evaluate(currentSpeed);
		if(!crashed && !lostObj && !outOfTime && !clear){
			horzAxis = Input.GetAxis("Horizontal");
			
			if(steerInputTouch != 0){
				horzAxis = steerInputTouch;
			}
			
		 	// Moves the angle toward the pressed side by turnSpeed*deltaTime each step and pins it
		 	// at maxAngle once the limit is reached.
		 	if(horzAxis != 0){
		 		if(horzAxis < 0.0f){
					if(wheelAngle > -maxAngle){
						wheelAngle -= turnSpeed*Time.deltaTime;
					}else{
						wheelAngle = -maxAngle;
					}
				}
				if(horzAxis > 0.0f){
					if(wheelAngle < maxAngle){
						wheelAngle += turnSpeed*Time.deltaTime;
					}else{
						wheelAngle = maxAngle;
					}				
				}
		 	}else{
				// With no input the angle drifts back to center and snaps to zero inside ±0.2
				// degrees, so it does not keep stepping past zero.
				if(wheelAngle > 0.2f){
					wheelAngle -= turnSpeed*Time.deltaTime;
				}else if(wheelAngle < -0.2f){
					wheelAngle += turnSpeed*Time.deltaTime;
				}else{
					wheelAngle = 0.0f;
				}
			}
			frontRight.steerAngle = wheelAngle;
			frontLeft.steerAngle = wheelAngle;
		}
	}
	//Edy input keyboard compatible with InputManager
	
	void handleEdyInput(){
	//Wheel Input		
		float fWheelAngle = Mathf.Clamp(Input.GetAxis ("Horizontal"),-1,1);
		//Gas Input		
		 float fFwd = Mathf.Clamp(Input.GetAxis("Vertical"),0,1);
			//Reverse Input	
		float fRev = -1 * Mathf.Clamp (Input.GetAxis("Vertical"),-1,0);
		float fHBrk = Mathf.Clamp (Input.GetAxis("Jump"),0,1);

		//How fast is the car and in which direction is it moving
		float fSpeedF = Vector3.Dot (edyCar.rigidbody.velocity, edyCar.transform.forward);
		float fSpeedS = Vector3.Dot (edyCar.rigidbody.velocity, edyCar.transform.right);
		float fAngularV = edyCar.rigidbody.angularVelocity.magnitude;
		
		//Find absolut values
		float vAbsSpeedF	= fSpeedF * fSpeedF;
		float vAbsSpeedS	= fSpeedS * fSpeedS;
		
		//Check if car is not moving using the vars we got earlier
		if(vAbsSpeedF < GEARSPEEDMIN && fFwd == 0 && fRev == 0)	{
			m_bBrakeRelease = true;
			edyCar.gearInput = 0;
		}

		if((edyCar.gearInput >= 0 && fFwd == 0) || (edyCar.gearInput < 0 && fRev == 0))	{
		m_bAccelRelease = true;
		}
		
		if (m_bBrakeRelease)	{
		//Take off the brake
			if (vAbsSpeedF < GEARSPEEDMIN)	{
				if (fRev > 0){
					edyCar.gearInput = -1;
				}
				if (fFwd > 0){
					edyCar.gearInput = 1;
				}
			}
			else if (vAbsSpeedS < GEARSPEEDMIN && fAngularV < GEARSPEEDMIN)	{
				if (fSpeedF > 0.0f && edyCar.gearInput <= 0){
					if(fFwd > 0 || fRev > 0){
						edyCar.gearInput = 1;
					}
				}
				if (fSpeedF < 0.0f && edyCar.gearInput >= 0){
					if(fFwd > 0 || fRev > 0){
						edyCar.gearInput = -1;
					}
				}
			}
		}

		float fAccel = 0f;
		float fBrake = 0f;
		if (edyCar.gearInput < 0)	{
			fAccel = fRev;
			fBrake = fFwd;
		}
		else
		{
			fAccel = fFwd;
			fBrake = fRev;
		}
		

		if (fBrake > 0){
			m_bBrakeRelease = false;
		}

		edyCar.steerInput = fWheelAngle;
		edyCar.motorInput = fAccel;
		edyCar.brakeInput = fBrake;
		edyCar.handbrakeInput = fHBrk;
	}
	
	
	/// <summary>
	/// Applies the same throttle logic to edyCar. touchEnabled is set in Start, so motorInputTouch
	/// is the source, and an input of -1 gives fFwd 0 and fRev 1.
	/// </summary>
	void handleEdyInput2(){
		
		if(!touchEnabled){
			vertAxis = Input.GetAxis("Vertical"); //get the Vertical (throttle) values from key presses. Either up/down or w/s keys.
		}else{
			vertAxis = motorInputTouch;
		}
		
		//Gas Input		
		 float fFwd = Mathf.Clamp(vertAxis,0,1);
		//Reverse Input	
		float fRev = -1 * Mathf.Clamp (vertAxis,-1,0);
		
		
		
		if(vertAxis != 0 && !crashed && !lostObj && !outOfTime && !clear){
				if(vertAxis > 0.0f){
					//w or up key was pressed so we want to go forward		
					if(_state == CarState.Forward  || _state == CarState.None){
						edyCar.gearInput = 1;
						edyCar.motorInput = fFwd;
						edyCar.brakeInput = 0;
					}else{
						// Pressing forward while moving backward keeps reverse gear and uses the
						// throttle amount as brake.
						edyCar.gearInput = -1;
						edyCar.motorInput = 0f;
						edyCar.brakeInput = fFwd;
						IsBraking = true;
					}
				}else{
					//s or z 'down' key pressed so we want to reverse
					if(_state == CarState.Forward){
						edyCar.gearInput = 1;
						edyCar.motorInput = 0f;
						edyCar.brakeInput = fRev;
						IsBraking = true;
					}else{
						edyCar.gearInput = -1;
						edyCar.motorInput = fRev;
						edyCar.brakeInput = 0;
					}
				}
			}else{
				// With no input or an end flag, the car goes to neutral gear with autoBrakeFactor
				// as a light brake.
				edyCar.gearInput = 0;
				edyCar.motorInput = 0f;
				edyCar.brakeInput = autoBrakeFactor;
			}
		
		
		if(!touchEnabled){
			
			edyCar.steerInput = Input.GetAxis("Horizontal");
		}else{
			edyCar.steerInput = steerInputTouch;
		}
		
	}
	
	void allTyres_ApplyBrakeTorque(float torque){
		rearFRight.brakeTorque = torque;
		rearFLeft.brakeTorque = torque;
		rearRRight.brakeTorque = torque;
		rearRLeft.brakeTorque = torque;
		frontLeft.brakeTorque = torque;
		frontRight.brakeTorque = torque;
	}
	
	void allTyres_ApplyMotorTorque(float torque){
		rearFRight.motorTorque = torque;
		rearFLeft.motorTorque = torque;
		rearRRight.motorTorque = torque;
		rearRLeft.motorTorque = torque;
		frontLeft.motorTorque = torque;
		frontRight.motorTorque = torque;
	}
	
	
	/// <summary>
	/// touchEmulator first resets both values from the keys, then each touch over a button
	/// overrides them, with later touches winning. Camera and mute fire only on a touch's first
	/// frame, so a held finger toggles once.
	/// </summary>
	void handleTouches(){
		touchEmulator();
		foreach(Touch touch in Input.touches){
			if(gasButton.HitTest(touch.position)){
				motorInputTouch = 1;
			}else if(brakeButton.HitTest(touch.position)){
				motorInputTouch = -1;
			}
			if(leftTurnButton.HitTest(touch.position)){
				steerInputTouch = -1;
			}else if(rightTurnButton.HitTest(touch.position)){
				steerInputTouch = 1;
			}
			if(touch.phase == TouchPhase.Began){
				if(camButton.HitTest(touch.position)){
					cameraObj.SendMessage("changeView");
				}else if(muteButton.HitTest(touch.position)){
					sounds.SendMessage("toggleMute");
				}
			}
		}
	}
	
	void touchEmulator(){
		if(Input.GetKey(KeyCode.W)){
			motorInputTouch = 1;
		}else if(Input.GetKey(KeyCode.S)){
			motorInputTouch = -1;
		} else{
			motorInputTouch = 0;
		}
		
		if(Input.GetKey(KeyCode.A)){
			steerInputTouch = -1;
		}else if(Input.GetKey(KeyCode.D)){
			steerInputTouch = 1;
		}else{
			steerInputTouch = 0;
		}
		
	}
	
	
	
	void Update(){
		
		if(gameHasTrailer && gameScript.isTrailer && !isConnected){
			AutoConnectIfInRange();
		}
		
		// Auto roof check
		if(Vector3.Angle(transform.up, Vector3.up) > 35.0f){
			// A tilt past 35 degrees counts as a rollover; Crashed acts only the first time, so
			// repeating the call on each tilted frame does nothing more.
			Crashed();
		}
	}
	
	void AutoConnectIfInRange(){
	
	
		float dist = Vector3.Distance(guideObj.transform.position, hookObj.transform.position);
		if(dist < autoconnectDistance && !guideObj.rigidbody.isKinematic){
			guideScript.MakeConnection();
			
			cameraObj.SendMessage("TrailerConnected");
			
			if(trailer != null){
				trailer.SendMessage("TrailerConnected");
			}
			
		}
	}
	
	public void OnCollisionEnter(Collision col){
		string tag = col.gameObject.tag;
		// Every collision counts: with advertEveryX 4 the count runs 1 to 4, and the fifth
		// collision shows an advert and resets the count to 0.
		if (crashes < advertEveryX)
		{
		    crashes++;
            Debug.Log(crashes);
		}
		else
		{
		    Debug.Log("calling advert");
            crashes = 0;
			AdmobAdListener.DisplayAdvert();
		}



		if(tag == "block" || tag == "Block" ||
		   tag == "cone"  || tag == "baricade" ||
		   tag == "crate" || tag == "fence" ||
		   tag == "pole"  || tag == "wall"){
			OnBump();
			// DontRequireReceiver lets the hit object and its parents lack an OnCollidedWithCar
			// handler without raising an error.
			col.gameObject.SendMessageUpwards("OnCollidedWithCar",col,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag=="sand"){
			rigidbody.drag = dragValueInSand;
		}else if(col.tag == "movingblock"){
			// Taking the moving block's parent makes the car ride along; on exit the car is
			// unparented only if that parent is still current.
			transform.parent = col.transform.parent;
		}
		if(col.tag=="block" || col.tag=="water"){
			Crashed();
		}
		
	}
	
	void OnTriggerExit(Collider col){
		if(col.tag=="sand"){
			rigidbody.drag = 0f;
		}else if(col.tag == "movingblock"){
			if(transform.parent == col.transform.parent){
				transform.parent = null;
			}
		}
	}
	
	/// <summary>
	/// With damage on, each bump adds one up to MaxDamage, and reaching it crashes, so with
	/// MaxDamage 5 the fifth bump ends the run. With damage off, any bump crashes.
	/// </summary>
	void OnBump(){
		if(UseDamage){
			if(currentDamage < MaxDamage){
				currentDamage += 1;
				sounds.Bump();
			}
			if(currentDamage == MaxDamage){
				Crashed();
			}
		}else{
			Crashed();
		}
	}
	
	/// <summary>
	/// Acts only the first time and only while gameScript.nextLevel is false. It also sets clear so
	/// the wheels lock, and it freezes the body two seconds later.
	/// </summary>
	public void Crashed(){
		if(!crashed && !gameScript.nextLevel){
			if(gameScript!=null){
				gameScript.Crashed();
			}
			crashed = true;
			clear = true;
		
			Invoke("makeKinematic",2f);
			setControls(false);
			
			
			
		}
	}
	
	void makeKinematic(){
		rigidbody.isKinematic = true;
	}
	
	/// <summary>
	/// LostObject, OutOfTime and Clear each set clear, which locks the wheels in handleSpeed, and
	/// each hides the touch buttons.
	/// </summary>
	public void LostObject(){
		
		clear = true;
		lostObj = true;
		setControls(false);
		gameScript.CargoLost();
	}
	
	public void OutOfTime(){
		
		
		clear = true;
		outOfTime = true;
		setControls(false);
	}
	
	public void Pause(){
		pause = true;
	}
	
	public void Clear(){
		clear = true;
		setControls(false);
	}
	
	void setControls(bool state){
		gasButton.gameObject.SetActive(state);
		brakeButton.gameObject.SetActive(state);
		leftTurnButton.gameObject.SetActive(state);
		rightTurnButton.gameObject.SetActive(state);
		camButton.gameObject.SetActive(state);
		muteButton.gameObject.SetActive(state);
	}
}
