/*
 * Draws the in-game menu with immediate-mode GUI and turns the game's broadcast events into a
 * panel state: pause, crash, running out of time, or level completion. The last three also set a
 * message. With no panel open, it shows a Menu button and the car's damage. Otherwise it shows
 * Continue or the message, Next after completion, Restart and Quit, plus two links while paused.
 * Each choice is a SendMessage to the object tagged as the game. Start must find the Game and the
 * Car before OnGUI reads them.
 */
using UnityEngine;

/// <summary>
/// The in-game menu on Game.uiObject. It receives Game's broadcasts and sends the player's choices
/// to the object tagged game.
/// </summary>
public class GameMenu : MonoBehaviour {

	enum Panel {None, Pause, Failed, Complete};
	Panel panel = Panel.None;
	string message;

	Game gameScript;
	Car carScript;

	void Start(){
		gameScript = GameObject.FindGameObjectWithTag(Globals.Tags.GAME).GetComponent<Game>();
		carScript = GameObject.FindGameObjectWithTag(Globals.Tags.CAR).GetComponent<Car>();
	}

	void OnGamePause(){
		panel = Panel.Pause;
	}

	void OnCrash(){
		panel = Panel.Failed;
		message = "Crashed";
	}

	void OnOutOfTime(){
		panel = Panel.Failed;
		message = "Out of time";
	}

	void OnLevelComplete(int stars){
		panel = Panel.Complete;
		message = "Level complete: " + stars + " stars, score " + gameScript.Score + ", time " + gameScript.LevelTime;
	}

	void OnGUI(){
		if(panel == Panel.None){
			if(GUI.Button(new Rect(10, 10, 100, 40), "Menu")){
				send("OnGameMenuClick", "menu");
			}
			// The cast truncates, so a CurrentDamage of 0.999 shows 99%.
			GUI.Label(new Rect(120, 10, 200, 40), "Damage " + (int)(carScript.CurrentDamage * 100) + "%");
			return;
		}

		if(panel == Panel.Pause){
			if(GUI.Button(new Rect(300, 100, 200, 40), "Continue")){
				panel = Panel.None;
				send("OnGameMenuClick", "continue");
			}
		}else{
			GUI.Label(new Rect(300, 50, 200, 40), message);
			if(panel == Panel.Complete && GUI.Button(new Rect(300, 100, 200, 40), "Next")){
				send("LoadNextLevel", null);
			}
		}
		if(GUI.Button(new Rect(300, 150, 200, 40), "Restart")){
			send("OnGameMenuClick", "restart");
		}
		if(GUI.Button(new Rect(300, 200, 200, 40), "Quit")){
			send("OnGameMenuClick", "quit");
		}
		if(panel == Panel.Pause){
			if(GUI.Button(new Rect(300, 250, 200, 40), "More Games")){
				send("OnClick", "MoreGames");
			}
			if(GUI.Button(new Rect(300, 300, 200, 40), "More Apps")){
				send("OnClick", "MoreApps");
			}
		}
	}

	void send(string methodName, string eventName){
		GameObject.FindGameObjectWithTag(Globals.Tags.GAME).SendMessage(methodName, eventName);
	}
}
