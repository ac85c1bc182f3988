// The game's four scenes, built in code where the engine would load them from its scene files:
// 0 the main menu (empty), 1 Level1 (truck only), 2 Level2 (trailer), 3 Level3 (edy mode, garages).
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each builder creates its objects with new GameObject, which adds them to Engine.Objects.
/// Engine.Load runs a builder with building set, so Awake and OnEnable wait until the whole scene
/// exists and then reach only active root objects and their active children.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Shared by every parking spot: white when idle, yellow when triggered, green when parked.
	/// </summary>
	static readonly Color White = new Color(1, 1, 1), Yellow = new Color(1, 1, 0), Green = new Color(0, 1, 0);

	/// <summary>
	/// Clearing first keeps a second call from duplicating entries. A builder's position in the
	/// list is the level number that LoadLevel takes, and scene 0 builds nothing.
	/// </summary>
	public static void Register(){
		Engine.Scenes.Clear();
		Engine.Scenes.Add(() => { });
		Engine.Scenes.Add(Level1);
		Engine.Scenes.Add(Level2);
		Engine.Scenes.Add(Level3);
	}

	// Placed at an offset from its parent, which is still unturned while the scene is built.
	static GameObject Make(string name, GameObject parent, float x, float y, float z, string tag = "Untagged"){
		// The tag is set at creation so that FindGameObjectWithTag can match it as soon as the
		// scene wakes.
		GameObject go = new GameObject(name) { tag = tag };
		if(parent){
			go.transform.parent = parent.transform;
		}
		// The offset is added to the parent's world position. For example, Make("CamMain", car, 0,
		// 4, -12) with the car at the origin lands at (0, 4, -12).
		go.transform.position = (parent ? parent.transform.position : Vector3.zero) + new Vector3(x, y, z);
		return go;
	}

	static GameObject Box(GameObject go, float x, float y, float z){
		// Size is the full extent of a box centred on the object, so 10, 4, 10 reaches 5 units to
		// either side in x and z.
		go.AddComponent<Collider>().size = new Vector3(x, y, z);
		return go;
	}

	static GameObject Spot(string name, float x, float z){
		// A root-level trigger area on the ground, 10 by 4 by 10, carrying a Renderer with a
		// material whose colour can be set.
		GameObject spot = Box(Make(name, null, x, 0, z), 10, 4, 10);
		spot.AddComponent<Renderer>();
		return spot;
	}

	static WheelCollider Wheel(string name, GameObject car, float x, float z){
		// The collider sits one unit below the car's centre. A child object carries the Wheel
		// script, which points back at that collider.
		WheelCollider wheel = Make(name, car, x, -1, z).AddComponent<WheelCollider>();
		Make(name + "Wheel", wheel.gameObject, 0, 0, 0).AddComponent<Wheel>().wCollider = wheel;
		return wheel;
	}

	static GUITexture Button(string name, TouchControls controls, float x, float y){
		GUITexture button = Make(name, controls.gameObject, x, y, 0).AddComponent<GUITexture>();
		// Position x and y are screen fractions in GUITexture.HitTest, and this inset makes an
		// 80-pixel square centred on that point. On an 800 by 600 screen, Gas at 0.9, 0.15 covers
		// x 680 to 760 and y 50 to 130.
		button.pixelInset = new Rect(-40, -40, 80, 80);
		return button;
	}

	// What every level holds.
	static Game Level(bool trailer, bool edy){
		Game game = Make("Game", null, 0, 0, 0, "game").AddComponent<Game>();
		game.timeLeft = 120;
		game.timeFor3Star = 90;
		game.timeFor2Star = 60;
		// An empty list rather than null, for levels without waypoints. Level1 replaces it.
		game.truckParkingSpotList = new Transform[0];
		game.sounds = Make("Sounds", null, 0, 0, 0).AddComponent<GameSounds>();
		// Every public AudioSource field of GameSounds gets its own child object named after the
		// field, so a new sound field is filled without touching this code, and its play and stop
		// lines print that name.
		foreach(FieldInfo field in typeof(GameSounds).GetFields().Where(f => f.FieldType == typeof(AudioSource))){
			field.SetValue(game.sounds, Make(field.Name, game.sounds.gameObject, 0, 0, 0).AddComponent<AudioSource>());
		}
		// Program.Run reads the status line's time from the object named Timer.
		game.timerText = Make("Timer", null, 0, 0, 0).AddComponent<TextMesh>();
		game.uiObject = Make("UI", null, 0, 0, 0);
		game.uiObject.AddComponent<GameMenu>();
		game.directionArrow = Make("Arrow", null, 0, 2, 0).AddComponent<Arrow>();

		// The car body is a box 2.5 wide, 3 high and 8 long. GameMenu finds the Car script through
		// the car tag.
		GameObject car = Box(Make("Car", null, 0, 0, 0, "car"), 2.5f, 3, 8);
		car.AddComponent<Rigidbody>();
		Car carScript = car.AddComponent<Car>();
		carScript.maxTorque = 1000;
		carScript.brakeTorque = 100;
		carScript.maxAngle = 30;
		carScript.maxSpeed = 10;
		carScript.turnSpeedCurve = new AnimationCurve(new Keyframe(-10, 30), new Keyframe(0, 60), new Keyframe(10, 30));
		carScript.gameHasTrailer = trailer;
		carScript.edyMode = edy;
		// Only edy levels (Level3) get a CarControl to drive.
		if(edy){
			carScript.edyCar = car.AddComponent<CarControl>();
		}
		CarBrakeLight lights = car.AddComponent<CarBrakeLight>();
		lights.bLight1 = Make("BrakeLightL", car, -1, 0, -4).AddComponent<Light>();
		lights.bLight2 = Make("BrakeLightR", car, 1, 0, -4).AddComponent<Light>();
		// Front wheels are at z 3, and the two rear axles are at -1.5 and -3, all at x ±1.2.
		carScript.frontLeft = Wheel("FrontLeft", car, -1.2f, 3);
		carScript.frontRight = Wheel("FrontRight", car, 1.2f, 3);
		carScript.rearFLeft = Wheel("RearFrontLeft", car, -1.2f, -1.5f);
		carScript.rearFRight = Wheel("RearFrontRight", car, 1.2f, -1.5f);
		carScript.rearRLeft = Wheel("RearRearLeft", car, -1.2f, -3);
		carScript.rearRRight = Wheel("RearRearRight", car, 1.2f, -3);
		for(int i = 0; i < 4; i++){
			// i = 0 to 3 gives (-1, 0, 3.5), (1, 0, 3.5), (-1, 0, -3.5) and (1, 0, -3.5), one
			// sensor per corner.
			Make("Sensor" + (i + 1), car, i % 2 == 0 ? -1 : 1, 0, i < 2 ? 3.5f : -3.5f, "carsensor");
		}

		// The camera itself is a root object. Its view points are children of the car, so they
		// travel with it, and CamMain serves as both the follow target and the main view.
		GameObject camera = Make("MainCamera", null, 0, 4, -12, "MainCamera");
		SmoothFollow follow = camera.AddComponent<SmoothFollow>();
		CameraChanger cameras = camera.AddComponent<CameraChanger>();
		follow.target = cameras.mainCamera = Make("CamMain", car, 0, 4, -12).transform;
		cameras.leftCamera = Make("CamLeft", car, -8, 2, 0).transform;
		cameras.rearCamera = Make("CamRear", car, 0, 3, 12).transform;

		Make("AdmobAdListener", null, 0, 0, 0).AddComponent<AdmobAdListener>();
		TouchControls controls = Make("TouchControls", null, 0, 0, 0).AddComponent<TouchControls>();
		// TouchControls sits at the origin, so each button's position equals the screen fractions
		// given here.
		controls.gasButton = Button("Gas", controls, 0.9f, 0.15f);
		controls.brakeButton = Button("Brake", controls, 0.75f, 0.15f);
		controls.leftTurnButton = Button("Left", controls, 0.1f, 0.15f);
		controls.rightTurnButton = Button("Right", controls, 0.25f, 0.15f);
		controls.camButton = Button("Cam", controls, 0.9f, 0.85f);
		controls.muteButton = Button("Mute", controls, 0.1f, 0.85f);

		Box(Make("Cone", null, 3, 0, 10, "cone"), 1, 1, 1);
		Box(Make("Wall", null, -10, 0, 10, "wall"), 1, 3, 20);
		Box(Make("Sand", null, 10, 0, 20, "sand"), 10, 1, 10);
		Box(Make("Water", null, -20, 0, 20, "water"), 10, 1, 10);
		// The movingblock tag goes on the Deck, a child of the Ferry at (30, 0, 30), not on the
		// Ferry itself.
		Box(Make("Deck", Make("Ferry", null, 30, 0, 30), 0, 0, 0, "movingblock"), 6, 1, 12);

		if(trailer){
			Make("Hook", car, 0, 0, -4, "hook");
			cameras.trailerMainCamera = Make("TrailerCamMain", car, 0, 6, -25).transform;
			cameras.trailerLeftCamera = Make("TrailerCamLeft", car, -12, 3, -8).transform;
			cameras.trailerRearCamera = Make("TrailerCamRear", car, 0, 4, 12).transform;
			// The Guide stands at z -40 with the Trailer 6 units behind it at world (0, 0, -46).
			// The Pickup point is placed where the Guide starts.
			GameObject guide = Make("Guide", null, 0, 0, -40, "guide");
			guide.AddComponent<Guide>();
			guide.AddComponent<Rigidbody>();
			GameObject trailerObject = Box(Make("Trailer", guide, 0, 0, -6, "trailer"), 2.5f, 3, 8);
			trailerObject.AddComponent<Rigidbody>();
			trailerObject.AddComponent<Trailer>().feet = Make("Feet", trailerObject, 0, -1, 3);
			// Four corner sensors at x ±1 and z ±3, plus TSensor5 at the trailer's centre.
			for(int i = 0; i < 4; i++){
				Make("TSensor" + (i + 1), trailerObject, i % 2 == 0 ? -1 : 1, 0, i < 2 ? 3 : -3, "sensor");
			}
			Make("TSensor5", trailerObject, 0, 0, 0, "sensor");
			GameObject cargo = Box(Make("Cargo", trailerObject, 0, 1.5f, 0, "crate"), 2, 1, 2);
			cargo.AddComponent<Rigidbody>();
			cargo.AddComponent<Cargo>();
			game.truckParkingSpot_TrailerPickup = Make("Pickup", null, 0, 0, -40).transform;
		}
		return game;
	}

	static void Level1(){
		Game game = Level(false, false);
		GameObject tutorial = Make("Tutorial", null, 0, 0, 0);
		game.levelTutorial = tutorial.AddComponent<UITutorial>();
		// It is deactivated while building, and Load wakes only active roots, so the tutorial's
		// scripts get no Awake until TutorialStart activates it.
		tutorial.SetActive(false);

		GameObject waypoint = Spot("Waypoint", 0, 30);
		// Collider bounds ignore rotation, so this turn leaves the trigger box axis-aligned.
		waypoint.transform.rotation = Quaternion.Euler(90, 0, 0);
		CarParkingSpotWaypoint milestone = waypoint.AddComponent<CarParkingSpotWaypoint>();
		milestone.normalColor = White;
		milestone.triggerColor = Yellow;
		milestone.ParkColor = Green;
		game.truckParkingSpotList = new[] { waypoint.transform };
		// Both spots start inactive, so tag and name searches skip them until they are activated.
		waypoint.SetActive(false);

		GameObject final = Spot("FinalSpot", 0, 60);
		CarParkingSpot spot = final.AddComponent<CarParkingSpot>();
		spot.normalColor = White;
		spot.triggerColor = Yellow;
		spot.ParkColor = Green;
		game.truckParkingSpot_Final = final.transform;
		final.SetActive(false);

		Barrier barrier = Make("Barrier", null, -5, 0, 45).AddComponent<Barrier>();
		barrier.timeToWaitUp = 1;
		barrier.timeToWaitDown = 1;
		// With length 2, normalizedTime grows by 0.02 / 2 = 0.01 a frame at time scale 1, reaching
		// 1 after 100 frames.
		barrier.gameObject.AddComponent<Animation>().states["idle"] = new AnimationState { length = 2 };

		BallEmitter emitter = Make("BallEmitter", null, 5, 0, 45).AddComponent<BallEmitter>();
		emitter.emitTime = 1;
		emitter.destroyTime = 3;
		emitter.movingBallPrefab = Box(new GameObject("Ball"), 1, 1, 1);
		// The template is taken out of the scene rather than destroyed. Frames and Find then
		// ignore it, while Instantiate can still copy its components.
		Engine.Objects.Remove(emitter.movingBallPrefab);

		GameObject shortcut = Box(Make("Shortcut", null, 0, 0, -20), 4, 4, 4);
		shortcut.AddComponent<DeleteOnEnter>();
		Make("Flag", shortcut, 0, 2, 0);
	}

	static void Level2(){
		Game game = Level(true, false);
		TrailerParkingSpot trailerSpot = Spot("TrailerSpot", 20, -10).AddComponent<TrailerParkingSpot>();
		trailerSpot.normalColor = White;
		trailerSpot.triggerColor = Yellow;
		trailerSpot.ParkColor = Green;
		game.trailerParkingSpot = trailerSpot.transform;
		// Unlike Spot, this is a bare trigger box with no Renderer. The Marker child is its only
		// visible part.
		GameObject truckSpot = Box(Make("TruckSpot", null, 20, 0, 0), 10, 4, 10);
		truckSpot.AddComponent<CarParkingSpotTrigger>();
		Make("Marker", truckSpot, 0, 0, 0);
		game.truckParkingSpot_Final = truckSpot.transform;
	}

	static void Level3(){
		Game game = Level(true, true);
		// The garages stand where Level2 puts its truck and trailer spots, at (20, 0) and (20,
		// -10).
		Garage garage = Spot("Garage", 20, 0).AddComponent<Garage>();
		garage.parkCar = true;
		game.truckParkingSpot_Final = garage.transform;
		Garage trailerGarage = Spot("TrailerGarage", 20, -10).AddComponent<Garage>();
		trailerGarage.parkTrailer = true;
		game.trailerParkingSpot = trailerGarage.transform;
	}
}
