/*
 * Runs one level: it counts the time limit down each frame, steps the player through parking
 * objectives and ends the level on success, timeout or crash. Parking components write carParked,
 * trailerParked and connected. parkingCheck reads those flags each frame and calls NextLevel,
 * which scores, saves through Globals.DataHandling and broadcasts the result to the UI object.
 * Objectives go from trailer pickup, when a pickup spot is set, to truck parking, optionally
 * through an ordered list of milestone spots before the final spot. Pausing and the tutorial both
 * work by setting Time.timeScale to 0.
 */
using UnityEngine;

public class Game : MonoBehaviour {

	[HideInInspector]
	public bool nextLevel;
	float timer; 
	bool isPaused;
	[HideInInspector]
	public bool outOfTime;
	bool crashed;
	bool cargoLost;
	/// <summary>
	/// Seconds remaining, set in the inspector; the value left at completion is also the basis for
	/// stars and score.
	/// </summary>
	public float timeLeft;
	/// <summary>
	/// Star thresholds are compared with the remaining seconds, not the elapsed time, so three
	/// stars need at least timeFor3Star seconds left.
	/// </summary>
	public float timeFor3Star;
	public float timeFor2Star;
	float completedTime;
	int starRating;
	bool isSaved;


	public TextMesh timerText;
	int min;
	int sec;
	[HideInInspector]
	public bool carParked;
	[HideInInspector]
	public bool trailerParked;

	private Car carScript;
    [HideInInspector]
	public bool parkTrailerAsWell;
    [HideInInspector]
	public bool isTrailer;
	bool runTimer = true;
    [HideInInspector]
	public bool connected;
	
	ParkingObjective currentObj;
	int currentScore;

	public Arrow directionArrow;

	public Transform truckParkingSpot_TrailerPickup;
	public Transform truckParkingSpot_Final;
	public Transform trailerParkingSpot;

	public Transform[] truckParkingSpotList;
	bool useMilestones;
	int currentMilestone;

	public GameObject uiObject;
	public GameSounds sounds;

	public UITutorial levelTutorial;
	bool isTutorialShowing;

	public Platforms Platform;
	public enum Platforms
	{
		GooglePlay,
		Amazon,
		iTunes,
		WebPlayer,
		WindowsPhone
	}

	public string LevelTime
	{
		get{ return FormatTime(completedTime); }
	}

	public int Score
	{
		get{ return currentScore; }
	}

	public bool CanClearLevel
	{
		// Cargo loss blocks clearing but does not end the level, while IsLevelOver counts a win
		// through nextLevel and leaves cargo loss out.
		get{ return !(outOfTime || crashed || cargoLost); }
	}

	public bool IsLevelOver
	{
		get{ return (outOfTime || crashed || nextLevel); }
	}

	void Awake()
	{
		initialize();
	}

	void Start () 
	{
	    if(levelTutorial != null)
		{
			StartTutorial();
		}
	}

	void OnEnable()
	{
		// Time.timeScale is global, so it is reset whenever this component is enabled or disabled
		// to avoid leaving the game frozen by a pause or the tutorial.
		Time.timeScale = 1;
	}

	void OnDisable()
	{
		Time.timeScale = 1;
	}

	void initialize()
	{
		carScript = GameObject.FindGameObjectWithTag(Globals.Tags.CAR).GetComponent<Car>();
		completedTime = 0;

		// Any milestone spots switch truck parking into milestone mode, starting at index 0; this
		// must be set before setObjective below reads useMilestones.
		if(truckParkingSpotList.Length > 0)
		{
			useMilestones = true;
			currentMilestone = 0;
		}

		// A trailer pickup spot means the level starts with hooking up the trailer.
		if(truckParkingSpot_TrailerPickup != null)
		{
			setObjective(ParkingObjective.PARK_TRAILER);
		}
		else
		{
			setObjective(ParkingObjective.PARK_TRUCK);
		}
	}

	void StartTutorial()
	{
		// Freezing timeScale stops both physics and the deltaTime-driven countdown until
		// OnTutorialComplete restores it.
		Time.timeScale = 0;
		isTutorialShowing = true;
		levelTutorial.TutorialStart();
	}

	void OnTutorialComplete()
	{
		isTutorialShowing = false;
		Time.timeScale = 1;
	}

	// Update is called once per frame
	void Update () 
	{
		updateTimer ();
		parkingCheck();

		// On Android the back key opens the pause menu, or quits to the main scene if the game is
		// already paused.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				if(!isPaused)
				{
					OnGameMenuClick("menu");
				}
				else
				{
					OnGameMenuClick("quit");
				}
			}	
		}
	}

	void updateTimer()
	{
		// The display values are taken before the decrement. For example, timeLeft 125.7 gives min
		// 2 and sec 125 % 60 = 5, shown as 02:05.
		min = (int)(timeLeft/60);
		sec = (int)timeLeft % 60;
		if (runTimer) {
			// When time runs out, OutOfTime fires once, because it sets runTimer to false and this
			// branch stops running.
			if (timeLeft > 0) 
			{
				timeLeft -= 1.0f * Time.deltaTime;
			} else 
			{
				timeLeft = 0;
				OutOfTime();
			}

			// Elapsed time only accumulates while the timer runs, so pauses and the time after a
			// failure are excluded from LevelTime.
			completedTime += Time.deltaTime;
		}
		timerText.text = FormatTime(min, sec);
	}

	void parkingCheck()
	{
		// The trailer objective ends once Guide reports a kinematic hookup through connected.
		if(currentObj == ParkingObjective.PARK_TRAILER)
		{
			if(connected)
			{
				setObjective(ParkingObjective.PARK_TRUCK);
			}
		}
		else if(currentObj == ParkingObjective.PARK_TRUCK)
		{
			// With a trailer level, both the truck and the trailer spots must report parked in the
			// same frame.
			if(isTrailer)
			{
				if(carParked && trailerParked)
				{
					NextLevel();
				}
			}
			else
			{
				if(carParked)
				{
					NextLevel();
				}
			}
		}
	}

	void setObjective(ParkingObjective newObjective)
	{
		if(newObjective == ParkingObjective.PARK_TRAILER)
		{
			isTrailer = true;
			parkTrailerAsWell = true;
			trailerParkingSpot.gameObject.SetActive(false);
			truckParkingSpot_Final.gameObject.SetActive(false);
			if(directionArrow)
			 directionArrow.target = truckParkingSpot_TrailerPickup;

			currentObj = ParkingObjective.PARK_TRAILER;
		}
		else if(newObjective == ParkingObjective.PARK_TRUCK)
		{
			// Leaving the pickup stage hides the pickup spot, shows the trailer and final truck
			// spots, and points the arrow at the final spot.
			if(currentObj == ParkingObjective.PARK_TRAILER)
			{
				truckParkingSpot_TrailerPickup.gameObject.SetActive(false);
				trailerParkingSpot.gameObject.SetActive(true);
				truckParkingSpot_Final.gameObject.SetActive(true);
				if(directionArrow)
					directionArrow.target = truckParkingSpot_Final;

				currentObj = ParkingObjective.PARK_TRUCK;
			}
			else
			{
				if(useMilestones)
				{

					// Past the last milestone, milestone mode turns off and the recursive call
					// takes the branch that targets the final spot. For example, with 2
					// milestones, currentMilestone reaching 2 lands here.
					if(currentMilestone >= truckParkingSpotList.Length)
					{
						useMilestones = false;
						truckParkingSpot_Final.gameObject.SetActive(true);
						setObjective(ParkingObjective.PARK_TRUCK);
					}
					else
					{
						// Only the spot at the current milestone index is activated and targeted.
						Transform parkingSpot = truckParkingSpotList[currentMilestone];
						parkingSpot.gameObject.SetActive(true);
						if(directionArrow)
							directionArrow.target = parkingSpot;
					}
				}
				else
				{
					if(directionArrow)
						directionArrow.target = truckParkingSpot_Final;
				}

				

				currentObj = ParkingObjective.PARK_TRUCK;
			}
		}
	}

	void OnGameMenuClick(string eventName)
	{
		if(eventName == null)
		{
			return;
		}

		if(eventName == "menu")
		{
			PauseResume();
		}
		else if(eventName == "continue")
		{
			PauseResume();
		}
		else if(eventName == "restart")
		{
			RestartLevel();
		}
		else if(eventName == "quit")
		{
			Application.LoadLevel(Globals.GL_MAIN_LEVEL);
		}
	}

	public void PauseResume()
	{
		// Pause toggling is ignored after a crash, a park or a timeout, and while the tutorial
		// shows. Resuming keeps the timer stopped if cargo was lost.
		if(!crashed && !carParked && !outOfTime && !isTutorialShowing)
		{
			if(isPaused)
			{
				runTimer = !cargoLost;
				Time.timeScale = 1;
				isPaused = false;
			}
			else
			{
				runTimer = false;
				Time.timeScale = 0;
				isPaused = true;
				uiObject.BroadcastMessage("OnGamePause");
			}
		}
	}

	public void OnParkMilestone()
	{
		Debug.Log("On Park Milestone");
		// The message goes to the completed spot before the index advances; a receiver is not
		// required.
		truckParkingSpotList[currentMilestone].SendMessage("OnMilestoneComplete", SendMessageOptions.DontRequireReceiver);
		currentMilestone ++;
		setObjective(ParkingObjective.PARK_TRUCK);
	}

	public void OutOfTime()
	{
		outOfTime = true;
		runTimer = false;
		uiObject.BroadcastMessage ("OnOutOfTime");
		carScript.OutOfTime();
		sounds.OutOfTime();
	}

	public void CargoLost()
	{
		cargoLost = true;
		runTimer = false;
	}

	public void Crashed()
	{
		crashed = true;
		runTimer = false;
		uiObject.BroadcastMessage("OnCrash");
		sounds.Crash();
	}

	public void NextLevel()
	{
		// Failure flags take priority over parking, and the nextLevel check turns repeated calls
		// into no-ops.
		if(crashed || cargoLost || outOfTime)
		{
			return;
		}

		Debug.Log("Next Level");

		if(nextLevel)
		{
			return;
		}

		// Saving runs first because it computes starRating, which the OnLevelComplete broadcast
		// sends.
		handleSaving();

		nextLevel = true;
		runTimer = false;
		currentObj = ParkingObjective.PARKED;
		uiObject.BroadcastMessage("OnLevelComplete", starRating);
		sounds.NextLevel();
		carScript.Clear();
	}

	void handleSaving()
	{
		Debug.Log("CALLED LEVEL SAVING");

		if(isSaved)
		{
			return;
		}



		// Example: with timeFor3Star 60, timeFor2Star 30 and timeLeft 45.5, the rating is 2 stars
		// and the score is (int)(91.0) = 91.
		starRating = 1;
		if(timeLeft >= timeFor3Star)
		{
		    starRating = 3;
		}
		else if(timeLeft >= timeFor2Star)
		{
		    starRating = 2;
		} 

		currentScore = (int)(timeLeft * 2f); 
		

		// The scene index minus the offset gives the 1-based level number that saveLevelData
		// expects; out-of-range numbers are ignored there.
		int level = Application.loadedLevel - Globals.GL_OFFSET_TO_LEVEL;
		Debug.Log("On Level Complete : " + level + "\nStars : " + starRating);
		Globals.DataHandling.saveLevelData(level, starRating, currentScore);
		
		isSaved = true;
	}

	void RestartLevel()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	void LoadNextLevel()
	{
		Debug.Log("Load next level");
		Time.timeScale = 1;
		int max = Application.levelCount;
		int level = Application.loadedLevel;
		// levelCount - 1 is the last scene index; past it, the main scene loads instead of
		// wrapping around.
		max--;
		if(level < max)
		{
			Application.LoadLevel(level + 1);
		}
		else
		{
			Application.LoadLevel(Globals.GL_MAIN_LEVEL);
		}
	}

	string FormatTime(int min, int sec)
	{
		string timeString;
		
		// Both parts are padded to two digits, so 3 and 7 give "03:07"; minutes of 100 or more
		// print in full.
		if (min < 10)
		{ 
			timeString = "0" + min.ToString () + ":";
		} else 
		{
			timeString = min.ToString ()+ ":";
		}

		if(sec < 10)
		{
			timeString += "0" + sec.ToString();
		}
		else
		{
			timeString += sec.ToString();
		}

		return timeString;
	}

	string FormatTime(float time)
	{
		int minutes = (int)(time/60);
		int seconds = (int)time%60;
		return FormatTime(minutes, seconds);
	}

	void OnClick(string eventName)
	{
		if(eventName == null)
		{
			return;
		}

		if(eventName == "MoreGames")
		{
			Application.OpenURL("http://m.games.example/");
		}
		else if (eventName == "MoreApps")
		{
			// MoreApps opens a store page chosen by the Platform value set in the inspector.
			switch(Platform)
			{
				case Platforms.Amazon:
				Application.OpenURL("amzn://apps/android?s=Example%20Games");
				break;

				case Platforms.GooglePlay:
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
				break;

				case Platforms.iTunes:
					Application.OpenURL("https://itunes.apple.com/us/artist/example-games/id000000000");
				break;

				case Platforms.WebPlayer:
					Application.OpenURL("http://www.games.example/tag/unity");
				break;

				case Platforms.WindowsPhone:
					Application.OpenURL("http://www.windowsphone.com/en-GB/store/publishers?publisherId=Example%20Games");
				break;
			}
		}
	}
}
