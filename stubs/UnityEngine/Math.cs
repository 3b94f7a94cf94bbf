// Stand-in for the Unity engine's math types: Vector2, Vector3, Quaternion, Mathf, Random, Color, Rect and Ray.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 0 ? this / magnitude : zero; } }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }

		N.Quaternion n { get { return new N.Quaternion(x, y, z, w); } }

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			return new Quaternion(N.Quaternion.CreateFromAxisAngle(new N.Vector3(axis.x, axis.y, axis.z), angle * Mathf.Deg2Rad));
		}

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			float flat = Mathf.Sqrt(forward.x * forward.x + forward.z * forward.z);
			return Euler(-Mathf.Atan2(forward.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.n)); }

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = 2 * Mathf.Acos(Mathf.Min(Mathf.Abs(N.Quaternion.Dot(from.n, to.n)), 1)) * Mathf.Rad2Deg;
			if (angle == 0)
				return to;
			return new Quaternion(N.Quaternion.Slerp(from.n, to.n, Mathf.Min(1, maxDegreesDelta / angle)));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.n * b.n); }

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.n);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)System.Math.PI / 180, Rad2Deg = 180 / (float)System.Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Min(float a, float b) { return System.Math.Min(a, b); }
		public static float Clamp(float value, float min, float max) { return System.Math.Clamp(value, min, max); }
		public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
		public static float Acos(float f) { return (float)System.Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
		public static int RoundToInt(float f) { return (int)System.Math.Round(f); }
		public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
		public static float InverseLerp(float a, float b, float value) { return a == b ? 0 : Clamp((value - a) / (b - a), 0, 1); }
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + value * (max - min); }
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 p;
				do { p = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (p.x * p.x + p.y * p.y > 1);
				return p;
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color green { get { return new Color(0, 1, 0); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
}
