// Stand-in for the Unity engine (UnityEngine.dll): vectors, rotations and the other value types.
// Rotations follow the engine's conventions: Euler turns about z, then x, then y, in degrees.
using System;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y){ this.x = x; this.y = y; }
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 right => new Vector3(1, 0, 0);
	public float magnitude => MathF.Sqrt(Dot(this, this));

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static float Angle(Vector3 from, Vector3 to){
		float d = from.magnitude * to.magnitude;
		return d == 0 ? 0 : MathF.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg;
	}
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
	public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w){ this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	static Quaternion Turn(Vector3 axis, float degrees){
		float half = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin(half);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
	}
	public static Quaternion Euler(float x, float y, float z) => Turn(Vector3.up, y) * Turn(Vector3.right, x) * Turn(Vector3.forward, z);
	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v){
		Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
		return v + t * q.w + Vector3.Cross(u, t);
	}

	// Read back from where the turn sends the axes; each angle in [0, 360).
	public Vector3 eulerAngles {
		get {
			Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
			return new Vector3(Degrees(MathF.Asin(Mathf.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
		}
	}
	static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;
	/// <summary>
	/// Prints Euler angles, where Unity's Quaternion prints its four x, y, z, w components.
	/// </summary>
	public override string ToString() => eulerAngles.ToString();
}

public static class Mathf {
	public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
	public static float Abs(float f) => MathF.Abs(f);
	public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	public static float InverseLerp(float a, float b, float value) => a == b ? 0 : Clamp((value - a) / (b - a), 0, 1);
	/// <summary>
	/// At a half-turn this gives -180, where Unity's DeltaAngle gives 180.
	/// </summary>
	public static float DeltaAngle(float current, float target) => ((target - current) % 360 + 540) % 360 - 180;
}

public struct Bounds {
	public Vector3 center, size;
	public Bounds(Vector3 center, Vector3 size){ this.center = center; this.size = size; }
	public bool Contains(Vector3 point) => Mathf.Abs(point.x - center.x) <= size.x / 2 && Mathf.Abs(point.y - center.y) <= size.y / 2 && Mathf.Abs(point.z - center.z) <= size.z / 2;
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height){ this.x = x; this.y = y; this.width = width; this.height = height; }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1){ this.r = r; this.g = g; this.b = b; this.a = a; }
	public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
}

public struct Keyframe {
	public float time, value;
	public Keyframe(float time, float value){ this.time = time; this.value = value; }
}

// Linear between its keys, and held at the first and last key's value outside them.
public class AnimationCurve {
	public Keyframe[] keys;
	public AnimationCurve(params Keyframe[] keys){ this.keys = keys; }
	/// <summary>
	/// Unity evaluates a cubic through each key's tangents. This stub draws straight lines, so
	/// turnSpeedCurve at -5 gives 45 here.
	/// </summary>
	public float Evaluate(float time){
		if(keys.Length == 0) return 0;
		if(time <= keys[0].time) return keys[0].value;
		for(int i = 1; i < keys.Length; i++){
			Keyframe a = keys[i - 1], b = keys[i];
			if(time <= b.time) return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
		}
		return keys[keys.Length - 1].value;
	}
}
}
