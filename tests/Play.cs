using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static: each test starts from a fresh run of the program.
public abstract class Play {

	protected Play(){
		PlayerPrefs.DeleteAll();
		Globals.isSaveDataLoaded = false;
		Globals.levelStars = null;
		Globals.levelScores = null;
		Globals.muted = false;
		Car.crashes = 0;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Scenes.Register();
	}

	// As the program starts: the main menu's save data, then the level; level 1's tutorial is dismissed.
	protected static void Begin(int level){
		Globals.DataHandling.saveDefaultData(false);
		Globals.DataHandling.loadGameSaveData();
		Do("load " + level);
		if(level == 1){
			Do("click OK");
		}
	}

	// Drives the truck to the trailer and waits for the guide to slide onto the hook.
	protected static void HookUp(){
		Do("put Car 0 0 -30", "frames 131");
	}

	// Runs play-script lines through the program and returns what they printed.
	protected static string Do(params string[] lines){
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try{
			foreach(string line in lines){
				Program.Do(line);
			}
		}finally{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static GameObject Find(string name) => Engine.Find(name);
	protected static T Get<T>(string name) where T : Component => Engine.Find(name).GetComponent<T>();
	protected static Game Game => Get<Game>("Game");
	protected static Car Car => Get<Car>("Car");
}
