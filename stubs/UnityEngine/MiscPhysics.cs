// Stand-in for the Unity engine's colliders, Rigidbody2D, Ray, RaycastHit, Physics.Raycast and 2D trigger contacts: colliders keep their shape; a ray finds the enabled box collider under its start point; 2D colliders that start or stop overlapping send OnTriggerEnter2D/OnTriggerExit2D (no exit for a destroyed one).
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Collider
	{
		public bool enabled { get; set; } = true;
	}

	public partial class BoxCollider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}

	public partial class Collider2D
	{
		internal static readonly List<Collider2D> all = new List<Collider2D>();

		public bool isTrigger { get; set; }

		protected Collider2D()
		{
			all.Add(this);
		}

		/// <summary>The shape in world x and y (offset and lossyScale applied): centre and half size; a circle has its radius in both.</summary>
		internal virtual void WorldShape(out Vector2 centre, out Vector2 half)
		{
			centre = transform.position;
			half = Vector2.zero;
		}

		internal Vector2 WorldCentre(Vector2 offset)
		{
			return transform.TransformPoint(offset);
		}
	}

	public partial class BoxCollider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 center { get; set; }

		internal override void WorldShape(out Vector2 centre, out Vector2 half)
		{
			Vector3 scale = transform.lossyScale;
			centre = WorldCentre(center);
			half = new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) * 0.5f;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public Vector2 center { get; set; }

		internal override void WorldShape(out Vector2 centre, out Vector2 half)
		{
			Vector3 scale = transform.lossyScale;
			centre = WorldCentre(center);
			float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
			half = new Vector2(r, r);
		}
	}

	/// <summary>
	/// 2D trigger contacts, as the physics step before Update sends them: two active, enabled 2D
	/// colliders of different objects, one a trigger and one of the objects with a Rigidbody2D, that
	/// start overlapping send OnTriggerEnter2D (the other collider) to both objects, and
	/// OnTriggerExit2D when they stop overlapping or one is switched off (none when one is destroyed).
	/// </summary>
	public static partial class Physics2D
	{
		// Pairs that touch, by the colliders' instance ids (a destroyed collider still has its id).
		static Dictionary<(int, int), (Collider2D a, Collider2D b)> touching = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();

		internal static void Simulate()
		{
			Collider2D.all.RemoveAll(c => c.destroyed);
			List<Collider2D> live = Collider2D.all.FindAll(c => c.enabled && !c.gameObject.isAsset && c.gameObject.activeInHierarchy);
			var now = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();
			foreach (Collider2D a in live)
			{
				if (a.GetComponent<Rigidbody2D>() == null)
					continue;
				foreach (Collider2D b in live)
				{
					if (b.gameObject == a.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b))
						continue;
					(Collider2D a, Collider2D b) pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
					now[(pair.a.GetHashCode(), pair.b.GetHashCode())] = pair;
				}
			}
			Dictionary<(int, int), (Collider2D a, Collider2D b)> before = touching;
			touching = now;
			foreach (var pair in now)
			{
				if (!before.ContainsKey(pair.Key))
					Send("OnTriggerEnter2D", pair.Value.a, pair.Value.b);
			}
			foreach (var pair in before)
			{
				if (!now.ContainsKey(pair.Key) && !pair.Value.a.destroyed && !pair.Value.b.destroyed)
					Send("OnTriggerExit2D", pair.Value.a, pair.Value.b);
			}
		}

		static void Send(string message, Collider2D a, Collider2D b)
		{
			a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 ca, ha, cb, hb;
			a.WorldShape(out ca, out ha);
			b.WorldShape(out cb, out hb);
			bool circleA = a is CircleCollider2D, circleB = b is CircleCollider2D;
			if (circleA && circleB)
				return (ca - cb).magnitude < ha.x + hb.x;
			if (circleA || circleB)
			{
				Vector2 c = circleA ? ca : cb, boxCentre = circleA ? cb : ca, boxHalf = circleA ? hb : ha;
				float r = circleA ? ha.x : hb.x;
				Vector2 nearest = new Vector2(Mathf.Clamp(c.x, boxCentre.x - boxHalf.x, boxCentre.x + boxHalf.x), Mathf.Clamp(c.y, boxCentre.y - boxHalf.y, boxCentre.y + boxHalf.y));
				return (c - nearest).magnitude < r;
			}
			return Mathf.Abs(ca.x - cb.x) < ha.x + hb.x && Mathf.Abs(ca.y - cb.y) < ha.y + hb.y;
		}
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale { get; set; } = 1f;
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public static class Physics
	{
		/// <summary>
		/// A ray along z (as ScreenPointToRay makes them) hits the nearest box collider of an
		/// active object whose box, in world units, lies around the ray's start in x and y and ahead in z.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in GameObject.All())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (BoxCollider box in go.GetComponents<BoxCollider>())
				{
					if (!box.enabled)
						continue;
					Vector3 c = box.transform.TransformPoint(box.center);
					Vector3 scale = box.transform.lossyScale;
					float ex = Mathf.Abs(box.size.x * scale.x) * 0.5f;
					float ey = Mathf.Abs(box.size.y * scale.y) * 0.5f;
					float ez = Mathf.Abs(box.size.z * scale.z) * 0.5f;
					Vector3 o = ray.origin;
					if (o.x < c.x - ex || o.x > c.x + ex || o.y < c.y - ey || o.y > c.y + ey || o.z > c.z + ez)
						continue;
					float distance = Mathf.Max(c.z - ez - o.z, 0f);
					if (distance >= best)
						continue;
					best = distance;
					hitInfo = new RaycastHit { collider = box, point = new Vector3(o.x, o.y, o.z + distance), distance = distance };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
