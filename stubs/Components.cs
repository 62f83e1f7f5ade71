// Stand-in for the Unity engine's built-in components that the scripts use: Rigidbody2D, the 2D
// colliders, Camera, Animator, SpriteRenderer. No collision detection: the host says what touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public float mass = 1;

		/// <summary>The force acts for one frame of 1/60 s.</summary>
		public void AddForce(Vector2 force) => velocity += force * (1f / mass / 60f);

		internal void Step()
		{
			velocity.y += -9.81f * gravityScale * Time.deltaTime;
			transform.position += (Vector3)(velocity * Time.deltaTime);
		}
	}

	public class Collider2D : Behaviour
	{
		/// <summary>True from the host's touch until it parts them or one is destroyed.</summary>
		public bool IsTouching(Collider2D other) =>
			this && other && Engine.touching.Exists(p => (p.a == this && p.b == other) || (p.a == other && p.b == this));
	}

	public class BoxCollider2D : Collider2D { }

	public class CircleCollider2D : Collider2D { }

	/// <summary>Orthographic: the view spans 2 * orthographicSize high and aspect times that wide.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 9f / 16f;

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3((p.x - c.x + w) / (2 * w), (p.y - c.y + h) / (2 * h), p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3(c.x - w + v.x * 2 * w, c.y - h + v.y * 2 * h, c.z + v.z);
		}
	}

	/// <summary>Keeps the values; a trigger that the host tied to a clip event sends its method next frame.</summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, string> events = new Dictionary<string, string>();
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetTrigger(string name)
		{
			Console.WriteLine("anim " + Engine.PathOf(gameObject) + ": " + name);
			values[name] = true;
			if (events.TryGetValue(name, out string method)) Engine.clipEvents.Add((gameObject, method));
		}

		public void SetBool(string name, bool value)
		{
			Console.WriteLine("anim " + Engine.PathOf(gameObject) + ": " + name + " " + value);
			values[name] = value;
		}
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public Material material = new Material();
	}
}
