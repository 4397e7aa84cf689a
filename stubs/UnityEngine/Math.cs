// Stand-in for the Unity engine's math types (Mathf, Vector2, Vector3, Quaternion, Color, Bounds, Random),
// written from what the game's scripts call.
using System;

namespace UnityEngine {
public struct Mathf {
	public const float PI = (float)Math.PI;
	public const float Deg2Rad = PI / 180f;
	public const float Rad2Deg = 180f / PI;
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static int Min(int a, int b) { return a < b ? a : b; }
	public static float Max(float a, float b) { return a > b ? a : b; }
	public static int Max(int a, int b) { return a > b ? a : b; }
	public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Abs(float f) { return Math.Abs(f); }
	public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
	public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
	public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length); }
	public static float DeltaAngle(float current, float target) { float d = Repeat(target - current, 360f); return d > 180f ? d - 360f : d; }
}

public struct Vector2 {
	public float x;
	public float y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0, 0); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
	public float sqrMagnitude { get { return x * x + y * y; } }
	public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
	public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	/// <summary>
	/// Unity prints a fixed number of decimals; this keeps at most two and drops trailing zeros,
	/// giving (1, 2.5) here, and Vector3 below does the same.
	/// </summary>
	public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")"; }
}

public struct Vector3 {
	public float x;
	public float y;
	public float z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
	public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	// A zero quaternion (new Quaternion()) rotates nothing, as an identity.
	internal Quaternion Normalized {
		get {
			float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return n < 1e-6f ? identity : new Quaternion(x / n, y / n, z / n, w / n);
		}
	}
	internal Quaternion Inverse { get { Quaternion q = Normalized; return new Quaternion(-q.x, -q.y, -q.z, q.w); } }
	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
	}
	// Unity's order: z first, then x, then y.
	public static Quaternion Euler(float x, float y, float z) {
		return AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));
	}
	public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }
	public Vector3 eulerAngles {
		get {
			Quaternion q = Normalized;
			float ex = (float)Math.Asin(Mathf.Clamp(2 * (q.w * q.x - q.y * q.z), -1, 1));
			float ey = (float)Math.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y));
			float ez = (float)Math.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z));
			return new Vector3(Deg(ex), Deg(ey), Deg(ez));
		}
		set { this = Euler(value); }
	}
	static float Deg(float rad) { float d = Mathf.Repeat(rad * Mathf.Rad2Deg, 360f); return d > 359.9995f ? 0 : d; }
	/// <summary>
	/// Unity multiplies the raw components; here both sides are normalized first, so the product
	/// has unit length even when an operand does not.
	/// </summary>
	public static Quaternion operator *(Quaternion a, Quaternion b) { return Mul(a.Normalized, b.Normalized); }
	// The plain product (a point's quaternion must keep its length).
	static Quaternion Mul(Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator *(Quaternion rotation, Vector3 point) {
		Quaternion q = rotation.Normalized;
		Quaternion r = Mul(Mul(q, new Quaternion(point.x, point.y, point.z, 0)), new Quaternion(-q.x, -q.y, -q.z, q.w));
		return new Vector3(r.x, r.y, r.z);
	}
	/// <summary>
	/// The absolute dot makes q and its negation, the same rotation, equal here; Unity compares the
	/// signed dot, so identity and (0, 0, 0, -1) differ there.
	/// </summary>
	public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.999999f; }
	public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
	public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1; }
}

public struct Color {
	public float r;
	public float g;
	public float b;
	public float a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white { get { return new Color(1, 1, 1, 1); } }
	/// <summary>
	/// Unity prints three fixed decimals, RGBA(1.000, 1.000, 1.000, 1.000) for white; this drops
	/// trailing zeros, giving RGBA(1, 1, 1, 1).
	/// </summary>
	public override string ToString() { return "RGBA(" + r.ToString("0.###") + ", " + g.ToString("0.###") + ", " + b.ToString("0.###") + ", " + a.ToString("0.###") + ")"; }
}

public struct Bounds {
	Vector3 _center, _extents;
	public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }
	public Vector3 center { get { return _center; } set { _center = value; } }
	public Vector3 size { get { return _extents * 2f; } }
	public Vector3 extents { get { return _extents; } }
	public Vector3 min { get { return _center - _extents; } }
	public Vector3 max { get { return _center + _extents; } }
	public void Encapsulate(Vector3 p) {
		Vector3 lo = min, hi = max;
		lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
		hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
		_center = (lo + hi) * 0.5f; _extents = (hi - lo) * 0.5f;
	}
	public static bool operator ==(Bounds lhs, Bounds rhs) { return lhs._center == rhs._center && lhs._extents == rhs._extents; }
	public static bool operator !=(Bounds lhs, Bounds rhs) { return !(lhs == rhs); }
	public override bool Equals(object o) { return o is Bounds && this == (Bounds)o; }
	public override int GetHashCode() { return _center.GetHashCode() ^ _extents.GetHashCode() << 2; }
}

public static class Random {
	/// <summary>
	/// Unity seeds itself differently each run; here the seed is 0 until InitState, so every run
	/// repeats one sequence, and no seed gives Unity's own numbers.
	/// </summary>
	static System.Random rng = new System.Random(0);
	public static void InitState(int seed) { rng = new System.Random(seed); }
	/// <summary>
	/// NextDouble stays below 1, so 1 never comes here, while Unity's value can be 1.
	/// </summary>
	public static float value { get { return (float)rng.NextDouble(); } }
	// Integers: max exclusive (max itself when min >= max); floats: both ends inclusive.
	public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }
	public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
}
}
