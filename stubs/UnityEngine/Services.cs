// Stand-in for the Unity engine (UnityEngine.dll): input, time, screen, application, saved
// preferences, logging and the immediate-mode GUI. The host sets keys, touches and clicks
// through Engine; what would go to a device or a browser is printed instead.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public enum KeyCode { W, A, S, D, C, M, R, UpArrow, DownArrow, LeftArrow, RightArrow, Space, Escape, PageUp, PageDown, Alpha1, Alpha2, Alpha3 }

public enum TouchPhase { Began, Stationary }

public struct Touch {
	public Vector2 position;
	public TouchPhase phase;
}

public static class Input {
	static HashSet<KeyCode> held = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
	static Vector2? touchAt;
	static bool touching;
	public static Touch[] touches { get; private set; } = new Touch[0];

	internal static void Hold(KeyCode[] keys){ held = new HashSet<KeyCode>(keys); }
	// Each call starts a new touch, which begins on the next frame.
	internal static void TouchAt(Vector2? point){
		touchAt = point;
		touching = false;
	}
	internal static void NextFrame(){
		before = now;
		now = new HashSet<KeyCode>(held);
		touches = touchAt == null ? new Touch[0] : new[] { new Touch { position = touchAt.Value, phase = touching ? TouchPhase.Stationary : TouchPhase.Began } };
		touching = touchAt != null;
	}

	public static bool GetKey(KeyCode key) => now.Contains(key);
	// True on the first frame the key is held.
	public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
	public static float GetAxis(string axisName){
		if(axisName == "Vertical") return Pair(KeyCode.W, KeyCode.UpArrow) - Pair(KeyCode.S, KeyCode.DownArrow);
		if(axisName == "Horizontal") return Pair(KeyCode.D, KeyCode.RightArrow) - Pair(KeyCode.A, KeyCode.LeftArrow);
		return axisName == "Jump" && GetKey(KeyCode.Space) ? 1 : 0;
	}
	static float Pair(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;
}

public static class Time {
	public static float deltaTime { get; internal set; }
	public static float time { get; internal set; }
	public static float fixedDeltaTime = 0.02f;
	public static float timeScale = 1;
}

public static class Screen {
	public static int width = 800, height = 480;
}

public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

public static class Application {
	public static int loadedLevel { get; internal set; }
	public static int levelCount => Engine.Scenes.Count;
	public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	public static void LoadLevel(int index) => Engine.LoadLevel(index);
	public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
}

// Kept in memory for the run.
public static class PlayerPrefs {
	static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
	public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
	public static void SetInt(string key, int value){ ints[key] = value; }
	public static void DeleteAll(){ ints.Clear(); }
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
	public static void LogError(object message) => Console.WriteLine("error: " + message);
}

public class HideInInspector : Attribute { }

// What is drawn is kept as text in Engine.Drawn; a button is true once when the host clicked its label.
public static class GUI {
	public static bool Button(Rect position, string text){
		Engine.Drawn.Add("[" + text + "]");
		if(Engine.click != text) return false;
		Engine.click = null;
		return true;
	}
	public static void Label(Rect position, string text){ Engine.Drawn.Add(text); }
}
}
