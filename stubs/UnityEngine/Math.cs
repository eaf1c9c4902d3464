// Stand-in for the Unity engine, not Unity itself: the vectors, rotations, bounds and maths that the scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude => MathF.Sqrt(x * x + y * y);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0.0f, 0.0f, 0.0f);

		public static Vector3 up => new Vector3(0.0f, 1.0f, 0.0f);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

		public static Vector3 operator /(Vector3 v, float d) => new Vector3(v.x / d, v.y / d, v.z / d);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z));

		public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z));

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0.0f, 1.0f);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity => new Quaternion { w = 1.0f };

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float half = angle * Mathf.PI / 360.0f;
			Vector3 v = axis * (MathF.Sin(half) / MathF.Sqrt(Vector3.Dot(axis, axis)));
			return new Quaternion { x = v.x, y = v.y, z = v.z, w = MathF.Cos(half) };
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 min => center - extents;

		public Vector3 max => center + extents;

		public void Encapsulate(Bounds bounds)
		{
			Vector3 low = Vector3.Min(min, bounds.min);
			Vector3 high = Vector3.Max(max, bounds.max);
			center = (low + high) * 0.5f;
			extents = (high - low) * 0.5f;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}

		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			// The normal is stored as given; Unity normalizes it, so normal and distance differ
			// here for a non-unit normal.
			normal = inNormal;
			distance = -Vector3.Dot(inNormal, inPoint);
		}

		public bool Raycast(Ray ray, out float enter)
		{
			// A ray parallel to the plane gives an infinite or NaN enter and false; Unity returns
			// false with enter set to zero.
			enter = -(Vector3.Dot(ray.origin, normal) + distance) / Vector3.Dot(ray.direction, normal);
			return enter > 0.0f && enter < float.PositiveInfinity;
		}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;

		public static int Max(int a, int b) => Math.Max(a, b);

		public static float Abs(float f) => Math.Abs(f);

		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0.0f, 1.0f);

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp(t, 0.0f, 1.0f);
			return Lerp(from, to, t * t * (3.0f - 2.0f * t));
		}
	}
}
