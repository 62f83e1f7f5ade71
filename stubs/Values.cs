// Stand-in for the Unity engine's value types and math helpers that the scripts use: Vector2,
// Vector3, Quaternion, Color, Mathf, Random and Time.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";

		/// <summary>A critically damped spring towards target, reaching it in about smoothTime.</summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
		{
			float dt = Time.deltaTime;
			return new Vector3(Damp(current.x, target.x, ref velocity.x, smoothTime, dt),
				Damp(current.y, target.y, ref velocity.y, smoothTime, dt), Damp(current.z, target.z, ref velocity.z, smoothTime, dt));
		}

		static float Damp(float from, float to, ref float speed, float smoothTime, float dt)
		{
			// Exact solution of x'' = -w^2 (x - to) - 2 w x' over dt, with w = 2 / smoothTime.
			float w = 2f / Math.Max(0.0001f, smoothTime), offset = from - to;
			float decay = (float)Math.Exp(-w * dt), b = speed + w * offset;
			speed = (speed - w * b * dt) * decay;
			return to + (offset + b * dt) * decay;
		}
	}

	public struct Quaternion
	{
		public static Quaternion Euler(float x, float y, float z) => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Sin(float f) => (float)Math.Sin(f);
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();
		/// <summary>The upper bound is excluded; equal bounds give min.</summary>
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		/// <summary>Both bounds are included.</summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>A frame is 1/60 s of real time.</summary>
		public static float deltaTime => timeScale / 60f;
	}
}
