// A stand-in for the Unity engine, not Unity itself: the vector, rotation and number types the
// game's scripts use, plain and 2D (rotations only about z, in degrees).
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 up => new Vector2(0, 1);
		public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
		public void Normalize() { float m = magnitude; this = m > 1e-5f ? this / m : zero; }
		public void Scale(Vector2 s) { x *= s.x; y *= s.y; }
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
		public static Vector2 operator /(Vector2 a, float f) => new Vector2(a.x / f, a.y / f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
		public void Normalize() { float m = magnitude; this = m > 1e-5f ? this / m : zero; }
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
	}

	// Only a rotation about z, in degrees.
	public struct Quaternion
	{
		float z;
		public static Quaternion identity => new Quaternion();
		public Vector3 eulerAngles => new Vector3(0, 0, (z % 360 + 360) % 360);
		/// <summary>
		/// Only the z angle is kept; x and y of the argument are dropped, where Unity would rotate
		/// about them too.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) => new Quaternion { z = euler.z };
		public static Quaternion Inverse(Quaternion q) => new Quaternion { z = -q.z };
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { z = a.z + b.z };
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double r = q.z * System.Math.PI / 180, c = System.Math.Cos(r), s = System.Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
		public static int FloorToInt(float f) => (int)System.Math.Floor(f);
		public static int CeilToInt(float f) => (int)System.Math.Ceiling(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		// The maximum is excluded.
		public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
		// The maximum is included.
		public static float Range(float min, float max) => min + (max - min) * (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
	}
}
