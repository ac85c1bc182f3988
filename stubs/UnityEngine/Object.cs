// Stand-in for the Unity engine (UnityEngine.dll), which cannot be had here: its object model.
// Plain: no physics, rendering or sound, only what the game's scripts call. Engine.cs runs it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Object {
	internal bool destroyed;
	public virtual string name { get; set; }

	public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
	// As in the engine, a destroyed object equals null.
	public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
	public static bool operator !=(Object a, Object b) => !(a == b);
	public override string ToString() => name;
	internal Object Copy() => (Object)MemberwiseClone();

	/// <summary>
	/// Unity delays destruction until after the current update loop. Here a zero delay destroys at
	/// once, so the object tests as null on the very next line.
	/// </summary>
	public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
	/// <summary>
	/// The cast accepts only a GameObject, whereas Unity also clones a Component with its object.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate((GameObject)original, position, rotation);
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public sealed class GameObject : Object {
	public string tag = "Untagged";
	public bool activeSelf { get; private set; } = true;
	internal readonly List<Component> components = new List<Component>();
	public Transform transform { get; }

	public GameObject(string name){
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.Objects.Add(this);
	}

	public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

	public void SetActive(bool value){
		if(value == activeSelf) return;
		bool was = activeInHierarchy;
		activeSelf = value;
		if(!was && activeInHierarchy) Engine.Wake(this);
		if(was && !value) Engine.Sleep(this);
	}

	public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
	public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
	/// <summary>
	/// Unity calls Awake, and OnEnable on an active object, from inside AddComponent. This stub
	/// waits for Engine.Wake, which runs on load, activation or Instantiate.
	/// </summary>
	public T AddComponent<T>() where T : Component, new(){
		T c = new T { gameObject = this };
		components.Add(c);
		return c;
	}
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Collider collider => GetComponent<Collider>();

	/// <summary>
	/// Matches the exact name only. Unity also accepts a path with slashes.
	/// </summary>
	public static GameObject Find(string name) => Engine.Objects.Find(o => o.activeInHierarchy && o.name == name);
	public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.Find(o => o.activeInHierarchy && o.tag == tag);
	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.FindAll(o => o.activeInHierarchy && o.tag == tag).ToArray();

	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(new[] { this }, methodName, value, options);
	public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
	public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(Up(), methodName, value, options);
	public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(Down(), methodName, value, options);

	IEnumerable<GameObject> Up(){
		for(Transform t = transform; t; t = t.parent) yield return t.gameObject;
	}
	IEnumerable<GameObject> Down(){
		yield return this;
		foreach(Transform child in transform.children.ToArray())
			foreach(GameObject go in child.gameObject.Down()) yield return go;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	internal bool awoken, live, started;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Collider collider => GetComponent<Collider>();
	public Renderer renderer => GetComponent<Renderer>();
	public Animation animation => GetComponent<Animation>();
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
	public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);
	public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessageUpwards(methodName, value, options);
	public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, value, options);
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	public void Invoke(string methodName, float time) => Engine.Later(this, methodName, time);
}

public class Transform : Component {
	Vector3 localPosition;
	Quaternion localRotation = Quaternion.identity;
	Transform parentTransform;
	internal readonly List<Transform> children = new List<Transform>();

	public Vector3 position {
		get => parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition;
		set => localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value;
	}
	public Quaternion rotation {
		get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
		set => localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value;
	}
	// A child keeps its place in the world when it is given a parent, then moves with it.
	public Transform parent {
		get => parentTransform;
		set {
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			position = p;
			rotation = r;
		}
	}
	public Transform GetChild(int index) => children[index];
	public Vector3 up => rotation * Vector3.up;
	public Vector3 forward => rotation * Vector3.forward;
	public Vector3 right => rotation * Vector3.right;
	public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
	public void LookAt(Transform target){
		Vector3 d = target.position - position;
		rotation = Quaternion.Euler(-MathF.Atan2(d.y, new Vector3(d.x, 0, d.z).magnitude) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
	}
}
}
