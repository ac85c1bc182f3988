using UnityEngine;

/// <summary>
/// The level's tutorial card. Game shows it and stops the time; OK hides it and tells the game.
/// </summary>
public class UITutorial : MonoBehaviour {

	public void TutorialStart(){
		gameObject.SetActive(true);
	}

	void OnGUI(){
		if(GUI.Button(new Rect(350, 300, 100, 40), "OK")){
			gameObject.SetActive(false);
			GameObject.FindGameObjectWithTag(Globals.Tags.GAME).SendMessage("OnTutorialComplete");
		}
	}
}
