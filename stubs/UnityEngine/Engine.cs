// Stand-in for the Unity engine's player: the scene list, the frame loop and the host's calls.
// One Step is one frame of 0.02 s scaled by Time.timeScale: Start where due, FixedUpdate (only
// while time runs), Update, due Invokes and timed destroys, LateUpdate, OnGUI, animations.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	public static readonly List<Action> Scenes = new List<Action>();
	public static readonly List<GameObject> Objects = new List<GameObject>();
	public static readonly List<string> Drawn = new List<string>();
	public static int Frame { get; private set; }
	internal static string click;
	static readonly List<(float due, Object target, string method)> timers = new List<(float, Object, string)>();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
	static bool inFrame, building;
	static int pending = -1;

	// Host calls.
	public static void Hold(params KeyCode[] keys) => Input.Hold(keys);
	public static void TouchAt(Vector2? point) => Input.TouchAt(point);
	public static void Click(string label){ click = label; }
	public static GameObject Find(string name) => Objects.Find(o => o.name == name);

	public static void Step(){
		Frame++;
		inFrame = true;
		Input.NextFrame();
		Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
		Time.time += Time.deltaTime;
		Each("Start");
		if(Time.timeScale > 0) Each("FixedUpdate");
		Each("Update");
		// Due in the frame nearest its time, whatever the float error of the running clock.
		foreach(var timer in timers.ToArray().Where(t => t.due <= Time.time + Time.deltaTime / 2)){
			timers.Remove(timer);
			if(timer.method == null) Destroy(timer.target, 0);
			else Call(timer.target as Component, timer.method);
		}
		Each("LateUpdate");
		Drawn.Clear();
		Each("OnGUI");
		click = null;
		foreach(GameObject go in Objects.Where(o => o.activeInHierarchy))
			foreach(Animation a in go.GetComponents<Animation>())
				foreach(AnimationState s in a.states.Values) s.normalizedTime += s.speed * Time.deltaTime / s.length;
		inFrame = false;
		if(pending >= 0){
			int level = pending;
			pending = -1;
			Load(level);
		}
	}

	// Asked during a frame, the load happens at its end.
	internal static void LoadLevel(int index){
		if(inFrame) pending = index;
		else Load(index);
	}

	static void Load(int index){
		foreach(GameObject go in Objects.ToArray()) if(!go.transform.parent) Destroy(go, 0);
		timers.Clear();
		Drawn.Clear();
		Application.loadedLevel = index;
		building = true;
		Scenes[index]();
		building = false;
		foreach(GameObject go in Objects.ToArray()) if(!go.transform.parent && go.activeSelf) Wake(go);
	}

	static void Each(string method){
		foreach(GameObject go in Objects.ToArray())
			foreach(Component c in go.components.ToArray()){
				if(!(c is MonoBehaviour b) || !b.enabled || b.destroyed || !go.activeInHierarchy) continue;
				if(!b.started){
					b.started = true;
					Call(b, "Start");
				}
				if(method != "Start") Call(b, method);
			}
	}

	// Awake once, then OnEnable, for an object that has become active, and its active children.
	internal static void Wake(GameObject go){
		if(building) return;
		foreach(Component c in go.components.ToArray()){
			if(!(c is MonoBehaviour b) || b.destroyed) continue;
			if(!b.awoken){
				b.awoken = true;
				Call(b, "Awake");
			}
			if(!b.live && b.enabled && go.activeInHierarchy){
				b.live = true;
				Call(b, "OnEnable");
			}
		}
		foreach(Transform child in go.transform.children.ToArray()) if(child.gameObject.activeSelf) Wake(child.gameObject);
	}

	internal static void Sleep(GameObject go){
		foreach(Component c in go.components.ToArray()) Disable(c);
		foreach(Transform child in go.transform.children.ToArray()) if(child.gameObject.activeSelf) Sleep(child.gameObject);
	}

	static void Disable(Component c){
		if(!c.live) return;
		c.live = false;
		Call(c, "OnDisable");
	}

	internal static void Later(MonoBehaviour target, string method, float seconds) => timers.Add((Time.time + seconds, target, method));

	internal static void Destroy(Object obj, float t){
		if(!obj) return;
		if(t > 0){
			timers.Add((Time.time + t, obj, null));
		}else if(obj is GameObject go){
			if(go.activeInHierarchy) Sleep(go);
			go.transform.parent = null;
			Remove(go);
		}else{
			Component c = (Component)obj;
			Disable(c);
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}
	}

	static void Remove(GameObject go){
		go.destroyed = true;
		Objects.Remove(go);
		foreach(Component c in go.components) c.destroyed = true;
		foreach(Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
	}

	// Copies the object, its tag and its components' fields into the scene.
	internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation){
		GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
		foreach(Component c in original.components.Where(c => !(c is Transform))){
			Component copy = (Component)c.Copy();
			copy.gameObject = clone;
			copy.awoken = copy.live = copy.started = false;
			clone.components.Add(copy);
		}
		clone.transform.position = position;
		clone.transform.rotation = rotation;
		Wake(clone);
		return clone;
	}

	// A message goes to every script on the active targets, private methods included.
	internal static void Send(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options){
		bool received = false;
		foreach(GameObject go in targets.ToArray())
			if(go.activeInHierarchy)
				foreach(Component c in go.components.ToArray()) received |= Call(c, method, value);
		if(!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
	}

	// As in the engine, an exception in a script is logged and the frame goes on.
	static bool Call(Component c, string name, object value = null){
		if(!(c is MonoBehaviour) || c.destroyed) return false;
		Type type = c.GetType();
		if(!methods.TryGetValue((type, name), out MethodInfo m)){
			for(Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methods[(type, name)] = m;
		}
		if(m == null) return false;
		try{
			m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
		}catch(TargetInvocationException e){
			Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + e.InnerException.StackTrace.Split('\n')[0]);
		}
		return true;
	}
}
}
