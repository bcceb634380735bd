// Stand-in for the Unity engine's 2D physics, kept plain: gravity, forces, boxes pushed out of
// static boxes, trigger overlaps and raycasts against boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public PhysicsMaterial2D sharedMaterial;
		internal Vector2 force;
		internal Vector2? moveTo;

		public void AddForce(Vector2 force) { this.force += force; }
		public void MovePosition(Vector2 position) { moveTo = position; }
	}

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		/// <summary>How far this box reaches into the other along x and y; both positive when they overlap.</summary>
		internal Vector2 Depth(BoxCollider2D other)
		{
			var d = (Vector2)(transform.position - other.transform.position);
			return new Vector2((size.x + other.size.x) / 2 - Math.Abs(d.x), (size.y + other.size.y) / 2 - Math.Abs(d.y));
		}
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D
	{
		public Transform transform;
		public Vector2 normal;
		public float distance;
	}

	public struct LayerMask
	{
		private static readonly List<string> names = new List<string> { "Default" };

		/// <summary>A name not seen before gets the next free layer.</summary>
		public static int NameToLayer(string name)
		{
			// Unity returns -1 for a layer name it does not know; this stub never does, and its
			// only built-in layer is Default at 0, so layer numbers follow the order names are
			// first asked for.
			if (!names.Contains(name))
			{
				names.Add(name);
			}
			return names.IndexOf(name);
		}

		public static int GetMask(params string[] layerNames)
		{
			return layerNames.Aggregate(0, (mask, name) => mask | 1 << NameToLayer(name));
		}
	}

	public static class Physics2D
	{
		public static readonly Vector2 gravity = new Vector2(0, -9.81f);
		internal static HashSet<Tuple<BoxCollider2D, BoxCollider2D>> contacts = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();
		internal static HashSet<Tuple<BoxCollider2D, BoxCollider2D>> overlaps = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();

		/// <summary>The nearest solid box in the mask along the ray, passing over boxes that hold the origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
		{
			var dir = direction.normalized;
			var best = new RaycastHit2D { distance = distance };
			foreach (var box in Boxes().Where(b => !b.isTrigger && (layerMask & 1 << b.gameObject.layer) != 0))
			{
				Vector2 min = box.transform.position - (Vector3)(box.size / 2), max = min + box.size;
				// Unity by default reports a collider that holds the origin and also hits
				// triggers; this stub passes over both.
				if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y)
				{
					continue;
				}
				float enter = 0, exit = best.distance;
				var normal = Vector2.zero;
				for (int axis = 0; axis < 2; axis++)
				{
					float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
					float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
					if (Math.Abs(d) < 1e-6f)
					{
						exit = o < lo || o > hi ? -1 : exit;
						continue;
					}
					float near = ((d > 0 ? lo : hi) - o) / d, far = ((d > 0 ? hi : lo) - o) / d;
					if (near > enter)
					{
						enter = near;
						normal = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
					}
					exit = Math.Min(exit, far);
				}
				if (enter <= exit && normal != Vector2.zero)
				{
					best = new RaycastHit2D { transform = box.transform, normal = normal, distance = enter };
				}
			}
			return best;
		}

		private static List<BoxCollider2D> Boxes()
		{
			return Engine.Active<BoxCollider2D>().Where(b => b.enabled).ToList();
		}

		/// <summary>Moves the bodies, pushes their boxes out of static boxes, and tells the scripts of new contacts and overlaps.</summary>
		internal static void Step(float dt)
		{
			var boxes = Boxes();
			var solids = boxes.Where(b => !b.isTrigger && !b.GetComponentInParent<Rigidbody2D>()).ToList();
			var touching = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();
			foreach (var body in Engine.Active<Rigidbody2D>().ToList())
			{
				body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
				body.force = Vector2.zero;
				body.transform.position = body.moveTo ?? (Vector2)body.transform.position + body.velocity * dt;
				body.moveTo = null;
				var box = body.GetComponent<BoxCollider2D>();
				if (!box || !box.enabled || box.isTrigger)
				{
					continue;
				}
				// Bodies are only pushed out of boxes with no Rigidbody2D, so unlike Unity two
				// bodies pass through each other and get no collision callbacks.
				foreach (var solid in solids)
				{
					var depth = box.Depth(solid);
					if (depth.x <= 0 || depth.y <= 0)
					{
						continue;
					}
					var pair = Tuple.Create(box, solid);
					touching.Add(pair);
					if (!contacts.Contains(pair))
					{
						Engine.SendAll(box.gameObject, "OnCollisionEnter2D", new Collision2D { collider = solid });
						Engine.SendAll(solid.gameObject, "OnCollisionEnter2D", new Collision2D { collider = box });
					}
					var x = depth.x < depth.y;
					var away = Math.Sign(x ? box.transform.position.x - solid.transform.position.x : box.transform.position.y - solid.transform.position.y);
					body.transform.position += (Vector3)(x ? new Vector2(away * depth.x, 0) : new Vector2(0, away * depth.y));
					var v = body.velocity;
					var into = x ? v.x * away : v.y * away;
					if (into < 0)
					{
						// The speed into the box is cancelled, and friction takes off up to that much along it.
						var friction = -into * (body.sharedMaterial ? body.sharedMaterial.friction : 0.4f);
						var along = x ? v.y : v.x;
						along = Math.Sign(along) * Math.Max(0, Math.Abs(along) - friction);
						body.velocity = x ? new Vector2(0, along) : new Vector2(along, 0);
					}
				}
			}
			contacts = touching;

			var current = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					var depth = boxes[i].Depth(boxes[j]);
					// Unity sends trigger messages only when one box of the pair has a
					// Rigidbody2D; this stub also sends them for two static boxes.
					if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject && depth.x > 0 && depth.y > 0)
					{
						current.Add(Tuple.Create(boxes[i], boxes[j]));
					}
				}
			}
			foreach (var pair in current.Where(p => !overlaps.Contains(p)))
			{
				Engine.SendAll(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
				Engine.SendAll(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
			}
			foreach (var pair in overlaps.Where(p => !current.Contains(p)))
			{
				Engine.SendAll(pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2);
				Engine.SendAll(pair.Item2.gameObject, "OnTriggerExit2D", pair.Item1);
			}
			overlaps = current;
		}
	}
}
