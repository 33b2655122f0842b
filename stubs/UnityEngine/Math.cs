// Part of the stand-in for the Unity engine: vectors, quaternion, bounds, ray, Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
	}

	public struct Vector3 : IEquatable<Vector3>
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		/// <summary>
		/// Read-only here, unlike Unity's Vector3, whose indexer also sets components.
		/// </summary>
		public float this[int index] => index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException("Invalid Vector3 index!");

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public bool Equals(Vector3 other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
		public override bool Equals(object other) => other is Vector3 v && Equals(v);
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	// Rotations are kept as data: composed along the parent chain, never applied to positions.
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion axis(float deg, int i)
			{
				double half = deg * Math.PI / 360.0;
				float s = (float)Math.Sin(half), c = (float)Math.Cos(half);
				return new Quaternion(i == 0 ? s : 0f, i == 1 ? s : 0f, i == 2 ? s : 0f, c);
			}
			return axis(y, 1) * axis(x, 0) * axis(z, 2);
		}

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public Vector3 eulerAngles
		{
			get
			{
				double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				double ax = Math.Asin(Math.Clamp(-m12, -1.0, 1.0)), ay, az;
				if (Math.Abs(m12) < 0.999999)
				{
					ay = Math.Atan2(m02, m22);
					az = Math.Atan2(m10, m11);
				}
				else
				{
					ay = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					az = 0;
				}
				float deg(double r) { double d = r * 180.0 / Math.PI % 360.0; return (float)(d < 0 ? d + 360.0 : d + 0.0); }
				return new Vector3(deg(ax), deg(ay), deg(az));
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public bool Equals(Quaternion other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
		public override bool Equals(object other) => other is Quaternion q && Equals(q);
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		// Touching boxes count as intersecting.
		public bool Intersects(Bounds other)
		{
			Vector3 a = min, b = max, c = other.min, d = other.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}

		// Slab test. The distance is negative when the ray starts inside the box.
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			double near = double.NegativeInfinity, far = double.PositiveInfinity;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; ++i)
			{
				double o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-9)
				{
					if (o < lo[i] || o > hi[i])
						return false;
					continue;
				}
				double t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			if (far < 0)
				return false;
			distance = (float)near;
			return true;
		}

		public override string ToString() => "Center: " + center + ", Extents: " + extents;
	}

	public struct Ray
	{
		Vector3 m_origin, m_direction;

		public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

		public Vector3 origin => m_origin;
		public Vector3 direction => m_direction;
		public Vector3 GetPoint(float distance) => m_origin + m_direction * distance;
		public override string ToString() => "Origin: " + m_origin + ", Dir: " + m_direction;
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs(float f) => Math.Abs(f);
		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
	}

	public static class Random
	{
		/// <summary>
		/// A seed gives System.Random's sequence, not the numbers Unity gives for the same seed.
		/// </summary>
		static System.Random s_random = new System.Random();

		public static void InitState(int seed) => s_random = new System.Random(seed);
		// max is exclusive; an empty range gives min.
		public static int Range(int min, int max) => max <= min ? min : s_random.Next(min, max);
		// Both ends inclusive.
		public static float Range(float min, float max) => min + (max - min) * value;
		public static float value => (float)(s_random.Next(0, (1 << 24) + 1) / (double)(1 << 24));
	}
}
