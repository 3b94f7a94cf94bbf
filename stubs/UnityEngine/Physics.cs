// Stand-in for the Unity engine's physics: Rigidbody, Collider, BoxCollider, Collision, RaycastHit and Physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	/// <summary>
	/// An axis-aligned box at position + center; rotation is ignored.
	/// </summary>
	public sealed class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }

		internal bool Touches(BoxCollider other)
		{
			for (int i = 0; i < 3; i++)
			{
				if (min[i] > other.max[i] || other.min[i] > max[i])
					return false;
			}
			return true;
		}
	}

	public sealed class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		Vector3? nextPosition;
		Quaternion? nextRotation;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition(Vector3 position) { nextPosition = position; }
		public void MoveRotation(Quaternion rot) { nextRotation = rot; }

		internal void Step(BoxCollider[] boxes)
		{
			if (nextPosition.HasValue)
				position = nextPosition.Value;
			if (nextRotation.HasValue)
				transform.rotation = nextRotation.Value;
			nextPosition = null;
			nextRotation = null;
			if (isKinematic)
				return;
			float dt = Time.fixedDeltaTime;
			if (useGravity)
				velocity.y -= 9.81f * dt;
			var box = GetComponent<BoxCollider>();
			float bottom = box != null ? box.min.y : 0;
			position += velocity * dt;
			if (box == null || !useGravity)
				return;
			// Only landing is resolved: a box whose bottom was at or above another box's top and
			// has now sunk below it is lifted onto that top and stopped; boxes are never pushed
			// apart sideways, unlike Unity's solver.
			foreach (var other in boxes)
			{
				if (other == box || other.isTrigger || box.min.x > other.max.x || other.min.x > box.max.x || box.min.z > other.max.z || other.min.z > box.max.z)
					continue;
				float top = other.max.y;
				if (bottom >= top - 0.001f && box.min.y < top)
				{
					position += Vector3.up * (top - box.min.y);
					velocity = Vector3.zero;
				}
			}
		}
	}

	public static class Physics
	{
		static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			// Trigger boxes are skipped, while Unity's raycasts hit triggers by default; only
			// BoxColliders on active objects are tested.
			foreach (var box in Object.FindObjectsOfType<BoxCollider>().Where(b => !b.isTrigger))
			{
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if (d == 0)
					{
						if (o < box.min[i] || o > box.max[i])
							near = float.PositiveInfinity;
						continue;
					}
					float t1 = (box.min[i] - o) / d, t2 = (box.max[i] - o) / d;
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (near >= 0 && near <= far && near <= best)
				{
					best = near;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = box };
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>
		/// Moves the bodies, then sends the enter messages of each pair that touches now and did not before.
		/// </summary>
		internal static void Step()
		{
			var boxes = Object.FindObjectsOfType<BoxCollider>();
			var bodies = Object.FindObjectsOfType<Rigidbody>();
			foreach (var body in bodies)
				body.Step(boxes);
			var touching = new HashSet<(BoxCollider, BoxCollider)>();
			foreach (var body in bodies)
			{
				var box = body.GetComponent<BoxCollider>();
				if (box == null)
					continue;
				foreach (var other in boxes.Where(b => b != box && b && box.Touches(b)))
				{
					var pair = box.id < other.id ? (box, other) : (other, box);
					if (!touching.Add(pair) || contacts.Contains(pair))
						continue;
					if (box.isTrigger || other.isTrigger)
					{
						box.gameObject.Send("OnTriggerEnter", other);
						other.gameObject.Send("OnTriggerEnter", box);
					}
					else if (!body.isKinematic)
					{
						box.gameObject.Send("OnCollisionEnter", new Collision { collider = other });
						other.gameObject.Send("OnCollisionEnter", new Collision { collider = box });
					}
					else
						touching.Remove(pair);
				}
			}
			contacts = touching;
		}
	}
}
