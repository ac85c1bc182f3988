/*
 * Drives in-game audio. Each frame it sets the engine pitch from car speed, plays the reverse
 * sound while reversing until the level ends, and toggles global mute with M. Game calls
 * NextLevel, OutOfTime and Crash to stop the looping sounds and start the matching music.
 * Per-frame work is skipped unless both the car and game components were found at Start.
 */
using UnityEngine;

public class GameSounds : MonoBehaviour {

	public AudioSource carEngine;
	public AudioSource crash;
	public AudioSource reverse;
	public AudioSource traffic;
	public AudioSource inGameBGM;
	public AudioSource levelFailBGM;
	public AudioSource levelWinBGM;
	public AudioSource siren;

	private Game gameScript;
	private Car carScript;

	private bool isEnabled;

	// Use this for initialization
	void Start () 
	{
		updateMute();
		carScript = GameObject.FindGameObjectWithTag (Globals.Tags.CAR).GetComponent<Car>();
		gameScript = GameObject.FindGameObjectWithTag (Globals.Tags.GAME).GetComponent<Game> ();
		if (carScript != null && gameScript != null)
		{
			isEnabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!isEnabled) 
		{ 
			return;
		}
		adjustEnginePitch ();
		handleReverse ();
		handleMuting ();
	}

	void handleMuting()
	{
		if(Input.GetKeyDown (KeyCode.M))
		{
			toggleMute();
		}
	}

	void toggleMute()
	{
		Globals.muted = !Globals.muted;
		updateMute ();
	}

	/// <summary>
	/// Mute is applied through the global AudioListener volume, and updateMute runs at Start so a
	/// mute set in an earlier scene carries over.
	/// </summary>
	void updateMute()
	{
		if(Globals.muted)
		{
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1;
		}
	}

	void adjustEnginePitch()
	{
		// Pitch is 0.5 at rest and rises linearly with speed, so half of maxSpeed gives 1.0; Abs
		// makes reversing speed count too.
		carEngine.pitch = 0.5f + Mathf.Abs(carScript.currentSpeed)/carScript.maxSpeed;
	}

	void handleReverse()
	{
		if(carScript.IsReversing && !gameScript.IsLevelOver)
		{
			if(!reverse.isPlaying)
			{
				reverse.Play ();
			}
		} 
		else if(reverse.isPlaying)
		{
			reverse.Stop ();
		}
	}

	public void NextLevel()
	{
		if(gameScript.nextLevel)
		{
			levelWinBGM.Play ();
			carEngine.Stop();
			traffic.Stop();
            reverse.Stop();
            inGameBGM.Stop ();
            siren.Stop();
		}
	}

	public void OutOfTime()
	{
		if(gameScript.outOfTime)
	    {
			levelFailBGM.Play ();
            carEngine.Stop();
            traffic.Stop();
            reverse.Stop();
            inGameBGM.Stop ();
			siren.Stop ();
	    }
	}

	public void Bump()
	{
		crash.Play();
	}

	public void Crash()
	{
		if(!carScript.crashed)
		{
		   crash.Play();
		   levelFailBGM.Play ();
           carEngine.Stop();
           traffic.Stop();
           reverse.Stop();
           inGameBGM.Stop ();
			siren.Stop();
		}
	}
}
