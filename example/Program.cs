// The start: a console program that does the engine's part. It registers the scenes, acts as the
// main menu, loads scene 0 and plays a script read from standard input, one verb a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Scenes.Register must run before the first LoadLevel, because Engine builds a level by
	/// calling the builder stored at that index of Engine.Scenes.
	/// </summary>
	public static void Main(){
		Scenes.Register();
		Globals.DataHandling.saveDefaultData(false);
		Globals.DataHandling.loadGameSaveData();
		Application.LoadLevel(0);
		Run(Console.In);
	}

	/// <summary>
	/// Reads the script to the end of input. Blank lines and lines starting with # are skipped. An
	/// exception from one command is printed, and the next line still runs. After each command, one
	/// status line gives the frame count, the loaded scene, the timer text and Engine.Drawn.
	/// </summary>
	public static void Run(TextReader input){
		for(string line = input.ReadLine(); line != null; line = input.ReadLine()){
			line = line.Trim();
			if(line.Length == 0 || line.StartsWith("#")){
				continue;
			}
			try{
				Do(line);
			}catch(Exception e){
				Console.WriteLine("error: " + e.Message);
			}
			// GameObject.Find sees only active objects, so in scene 0, which builds nothing, the
			// status shows --:--.
			GameObject timer = GameObject.Find("Timer");
			Console.WriteLine("[frame " + Engine.Frame + "] scene " + Application.loadedLevel + " | " + (timer ? timer.GetComponent<TextMesh>().text : "--:--") + " | " + string.Join(" ", Engine.Drawn));
		}
	}

	public static void Do(string line){
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch(w[0]){
			case "frames":
				// A line of the form "frames N" followed by KeyCode names holds those keys through
				// N steps and then releases them all. A name that is not a KeyCode throws before
				// any step runs.
				Engine.Hold(w.Skip(2).Select(Enum.Parse<KeyCode>).ToArray());
				Steps(int.Parse(w[1]));
				Engine.Hold();
				break;
			case "touch":
				Engine.TouchAt(new Vector2(Number(w[1]), Number(w[2])));
				Steps(w.Length > 3 ? int.Parse(w[3]) : 1);
				Engine.TouchAt(null);
				break;
			case "click":
				// Takes the raw text after the verb rather than w[1], so a label with spaces, such
				// as click Next Level, reaches Engine.Click whole. The following step's OnGUI sees
				// the click.
				Engine.Click(line.Substring(6).Trim());
				Engine.Step();
				break;
			case "put":
				Transform t = Get(w[1]).transform;
				t.position = Vector(w, 2);
				// Six or more words add a rotation, taken from the next three numbers as Euler
				// degrees.
				if(w.Length > 5){
					t.rotation = Quaternion.Euler(Number(w[5]), Number(w[6]), Number(w[7]));
				}
				break;
			case "speed":
				Get(w[1]).rigidbody.velocity = Vector(w, 2);
				break;
			case "hit":
				// Each side receives a Collision that names the other. DontRequireReceiver lets
				// objects without a handler stay silent.
				Get(w[1]).SendMessage("OnCollisionEnter", new Collision { gameObject = Get(w[2]) }, SendMessageOptions.DontRequireReceiver);
				Get(w[2]).SendMessage("OnCollisionEnter", new Collision { gameObject = Get(w[1]) }, SendMessageOptions.DontRequireReceiver);
				break;
			case "enter":
			case "exit":
				string message = w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
				// "enter A B" tells B about A's collider first, then tells A about B's.
				Get(w[2]).SendMessage(message, Get(w[1]).collider, SendMessageOptions.DontRequireReceiver);
				Get(w[1]).SendMessage(message, Get(w[2]).collider, SendMessageOptions.DontRequireReceiver);
				break;
			case "load":
				Application.LoadLevel(int.Parse(w[1]));
				break;
			case "platform":
				Application.platform = Enum.Parse<RuntimePlatform>(w[1]);
				break;
			case "show":
				Show(Get(w[1]));
				break;
			default:
				throw new ArgumentException("unknown verb " + w[0]);
		}
	}

	static void Steps(int count){
		for(int i = 0; i < count; i++){
			Engine.Step();
		}
	}

	/// <summary>
	/// Engine.Find also returns inactive objects, unlike GameObject.Find, so a script can reach
	/// spots that are still hidden. No match throws, and Run reports it.
	/// </summary>
	static GameObject Get(string name) => Engine.Find(name) ?? throw new ArgumentException("no object " + name);

	/// <summary>
	/// Invariant culture keeps 1.5 readable whatever the machine's locale.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// put Car 1 2 3 gives Vector(w, 2) = (1, 2, 3).
	/// </summary>
	static Vector3 Vector(string[] w, int i) => new Vector3(Number(w[i]), Number(w[i + 1]), Number(w[i + 2]));

	static void Show(GameObject go){
		Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position);
		foreach(Component c in go.GetComponents<Component>()){
			Type type = c.GetType();
			// Public fields include inherited ones such as enabled. Properties come only from the
			// component's own class and skip indexers, so Component's gameObject, transform and
			// the like are left out.
			var values = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Text(f.GetValue(c)))
				.Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Text(p.GetValue(c))));
			Console.WriteLine("  " + type.Name + ": " + string.Join(", ", values));
		}
	}

	/// <summary>
	/// Arrays are listed element by element; for example, a Transform[] prints as [Waypoint]. Null
	/// prints as null.
	/// </summary>
	static string Text(object value) => value is Array a ? "[" + string.Join(", ", a.Cast<object>()) + "]" : value?.ToString() ?? "null";
}
