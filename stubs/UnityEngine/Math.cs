// Stand-in for the Unity engine: the value types and math that the scripts call. System.Numerics
// does the matrix and quaternion work.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the Unity value types and math helpers the scripts use. Matrix4x4 keeps Unity's
	/// column-vector order by reversing the System.Numerics product, so a * b still applies b
	/// first.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		/// <summary>
		/// Any index other than 0 or 1 returns z here, whereas Unity throws for an index outside 0
		/// to 2.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		/// <summary>Moves by at most maxDistanceDelta and lands exactly on target.</summary>
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 a = target - current;
			float m = a.magnitude;
			if (m <= maxDistanceDelta || m == 0f)
				return target;
			return current + a / m * maxDistanceDelta;
		}

		internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		/// <summary>
		/// Prints up to three decimals with trailing zeros dropped, so (1, 0.5, 2) shows as "(1,
		/// 0.5, 2)"; Unity pads to a fixed number of decimals instead.
		/// </summary>
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z); }
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }

		/// <summary>Degrees, applied around z, then x, then y.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			const float d = (float)(Math.PI / 180);
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * d, x * d, z * d) };
		}

		public static Quaternion Inverse(Quaternion a) { return new Quaternion { q = N.Quaternion.Inverse(a.q) }; }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }
	}

	/// <summary>Unity's column-vector matrix, kept as the System.Numerics (row-vector) matrix of the same transform.</summary>
	public struct Matrix4x4
	{
		internal N.Matrix4x4 m;
		public static Matrix4x4 identity { get { return new Matrix4x4 { m = N.Matrix4x4.Identity }; } }

		public static Matrix4x4 TRS(Vector3 t, Quaternion r, Vector3 s)
		{
			return new Matrix4x4 { m = N.Matrix4x4.CreateScale(s.N) * N.Matrix4x4.CreateFromQuaternion(r.q) * N.Matrix4x4.CreateTranslation(t.N) };
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4 { m = b.m * a.m }; }
		public Matrix4x4 inverse { get { N.Matrix4x4 i; N.Matrix4x4.Invert(m, out i); return new Matrix4x4 { m = i }; } }
		public Vector3 MultiplyPoint(Vector3 p) { return Vector3.From(N.Vector3.Transform(p.N, m)); }
		public Vector3 MultiplyVector(Vector3 v) { return Vector3.From(N.Vector3.TransformNormal(v.N, m)); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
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

	/// <summary>An axis-aligned box in world space.</summary>
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size / 2; } }
		public Vector3 max { get { return center + size / 2; } }

		public bool Intersects(Bounds b)
		{
			for (int i = 0; i < 3; i++)
				if (min[i] > b.max[i] || max[i] < b.min[i])
					return false;
			return true;
		}

		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < min[i] || o > max[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = Math.Max(near, 0);
			return far >= near && far >= 0;
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		static System.Random mr_random = new System.Random();
		/// <summary>
		/// A seed here builds a new System.Random, so the same seed gives other numbers than
		/// Unity's own generator, and unlike Unity the seed cannot be read back.
		/// </summary>
		public static int seed { set { mr_random = new System.Random(value); } }
		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : mr_random.Next(min, max); }
	}
}
