// Stand-in for the Unity engine (UnityEngine.dll): the built-in components the scripts use.
// Plain: bodies and colliders hold values and never move, lights and renderers draw nothing,
// and an AudioSource prints what it plays and stops.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity, centerOfMass;
	public bool isKinematic;
	public float drag;
}

// A box centred on its transform; its turn is left out of the bounds.
public class Collider : Component {
	public Vector3 size = new Vector3(1, 1, 1);
	public Bounds bounds => new Bounds(transform.position, size);
	public Rigidbody attachedRigidbody {
		get {
			for(Transform t = transform; t; t = t.parent)
				if(t.rigidbody) return t.rigidbody;
			return null;
		}
	}
}

public class WheelCollider : Collider {
	public float steerAngle, motorTorque, brakeTorque, rpm;
}

public class Collision {
	public GameObject gameObject;
}

public class Material {
	public Color color;
}

public class Renderer : Component {
	public bool enabled = true;
	public Material material = new Material();
}

public class Light : Behaviour { }

public class TextMesh : Component {
	public string text;
}

public class AudioSource : Behaviour {
	public float pitch = 1;
	public bool isPlaying { get; private set; }
	public void Play(){ isPlaying = true; Console.WriteLine("play " + name); }
	public void Stop(){ isPlaying = false; Console.WriteLine("stop " + name); }
}

public static class AudioListener {
	public static float volume = 1;
}

public class AnimationState {
	public float speed = 1, normalizedTime, length = 1;
}

// The frame loop advances each state's normalizedTime by speed * deltaTime / length.
public class Animation : Behaviour {
	public readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
	public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
}

// Its rectangle on the screen is its transform's x and y times the screen size, plus pixelInset.
public class GUITexture : Behaviour {
	public Rect pixelInset;
	public bool HitTest(Vector3 screenPosition){
		float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
		return screenPosition.x >= x && screenPosition.x < x + pixelInset.width && screenPosition.y >= y && screenPosition.y < y + pixelInset.height;
	}
}
}
