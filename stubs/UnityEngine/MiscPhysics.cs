// Stand-in for the Unity engine's colliders, Rigidbody2D, Ray, RaycastHit and Physics.Raycast: colliders keep their shape; a ray finds the enabled box collider under its start point.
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
		public bool isTrigger { get; set; }
	}

	public partial class BoxCollider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 center { get; set; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public Vector2 center { get; set; }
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
