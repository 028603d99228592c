// Stand-in for Unity's engine (not Unity's code): the math types House Racers' scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 Scale (Vector2 a, Vector2 b) { return new Vector2 (a.x * b.x, a.y * b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2 (-a.x, -a.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2 (a.x / d, a.y / d); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float magnitude { get { return Mathf.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }
		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float h = angle * Mathf.Deg2Rad / 2, s = Mathf.Sin (h);
			return new Quaternion (n.x * s, n.y * s, n.z * s, Mathf.Cos (h));
		}

		// Unity's order: z, then x, then y
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }

		public Vector3 eulerAngles {
			get {
				Vector3 r = this * Vector3.right, u = this * Vector3.up, f = this * Vector3.forward;
				float ex = Mathf.Asin (Mathf.Clamp (-f.y, -1, 1)) * Mathf.Rad2Deg;
				float ey = Mathf.Atan2 (f.x, f.z) * Mathf.Rad2Deg;
				float ez = Mathf.Atan2 (r.y, u.y) * Mathf.Rad2Deg;
				return new Vector3 (Mathf.Repeat (ex, 360), Mathf.Repeat (ey, 360), Mathf.Repeat (ez, 360));
			}
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		public static Quaternion LookRotation (Vector3 forward)
		{
			Vector3 f = forward.normalized;
			float yaw = Mathf.Atan2 (f.x, f.z) * Mathf.Rad2Deg;
			float pitch = -Mathf.Asin (Mathf.Clamp (f.y, -1, 1)) * Mathf.Rad2Deg;
			return Euler (pitch, yaw, 0);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
		}

	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static Rect MinMaxRect (float xmin, float ymin, float xmax, float ymax) { return new Rect (xmin, ymin, xmax - xmin, ymax - ymin); }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < xMax && p.y >= y && p.y < yMax; }
		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0},{1},{2},{3})", x, y, width, height); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color green { get { return new Color (0, 1, 0, 1); } }
	}

	public struct Bounds
	{
		public Vector3 extents;
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI), PI = (float)Math.PI;
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Tan (float f) { return (float)Math.Tan (f); }
		public static float Asin (float f) { return (float)Math.Asin (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Sign (float f) { return f < 0 ? -1 : 1; }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
		public static float Max (params float[] v) { float m = v [0]; foreach (float f in v) m = Math.Max (m, f); return m; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp (v, 0, 1); }
		public static float Repeat (float t, float length) { return Clamp (t - (float)Math.Floor (t / length) * length, 0, length); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float LerpAngle (float a, float b, float t)
		{
			float d = Repeat (b - a, 360);
			if (d > 180) d -= 360;
			return a + d * Clamp01 (t);
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();
		public static float Range (float min, float max) { return min + (float)rng.NextDouble () * (max - min); }
		// the int form leaves out max, and gives min when max <= min
		public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
	}
}
