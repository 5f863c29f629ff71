// A stand-in for the Unity engine, not Unity itself: vectors, colours, time and randomness, with only
// the members that the game's scripts call.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2 (0f, 0f);
		public static Vector2 one => new Vector2 (1f, 1f);
		public float magnitude => MathF.Sqrt (x * x + y * y);
		public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static Vector2 operator / (Vector2 a, float d) => new Vector2 (a.x / d, a.y / d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0f);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 (0f, 0f, 0f);
		public static Vector3 one => new Vector3 (1f, 1f, 1f);
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}

		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity => new Quaternion { w = 1f };
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color (1f, 1f, 1f, 1f);

		public static Color Lerp (Color from, Color to, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Color (from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		/// <summary>
		/// This compares exactly; Unity's Color equality counts colours within a tiny distance as
		/// equal.
		/// </summary>
		public static bool operator == (Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator != (Color x, Color y) => !(x == y);
		public override bool Equals (object other) => other is Color c && this == c;
		public override int GetHashCode () => HashCode.Combine (r, g, b, a);
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs (f);
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	// Range(int, int) never returns max; the float forms may return 1.
	public static class Random {
		static System.Random source = new System.Random ();

		public static void InitState (int seed) {
			source = new System.Random (seed);
		}

		public static float value => source.Next (0, (1 << 24) + 1) / (float)(1 << 24);
		public static float Range (float min, float max) => min + value * (max - min);
		public static int Range (int min, int max) => max > min ? source.Next (min, max) : min;
	}
}
