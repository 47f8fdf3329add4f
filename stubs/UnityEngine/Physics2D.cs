// Stand-in for the Unity engine's 2D physics, plain: gravity and forces move bodies, a body with a solid collider
// stops on a solid collider that has no body (the ground), area effectors push the bodies inside them, and
// OnTriggerEnter2D goes to both objects when a pair with a trigger starts to overlap. Colliders are axis-aligned
// boxes and circles, placed and sized by their transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public class Rigidbody2D : Component
	{
		public float mass = 1;
		public float gravityScale = 1;
		public Vector2 velocity;
		internal Vector2 force;

		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse)
				velocity += f / mass;
			else
				force += f;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public bool usedByEffector;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 Center { get { return transform.TransformPoint(offset); } }

		/// <summary>
		/// Half the size of the box around the collider, in world units.
		/// </summary>
		internal virtual Vector2 Half { get { return Vector2.zero; } }

		/// <summary>
		/// The radius of a circle, or -1 for a box.
		/// </summary>
		internal virtual float Radius { get { return -1; } }

		internal bool Overlaps(Collider2D other) { return Overlaps(other.Center, other.Half, other.Radius); }

		internal bool Overlaps(Vector2 c, Vector2 half, float radius)
		{
			if (Radius >= 0 && radius >= 0)
				return (Center - c).magnitude < Radius + radius;
			if (Radius >= 0)
				return BoxCircle(c, half, Center, Radius);
			if (radius >= 0)
				return BoxCircle(Center, Half, c, radius);
			return Math.Abs(Center.x - c.x) < Half.x + half.x && Math.Abs(Center.y - c.y) < Half.y + half.y;
		}

		static bool BoxCircle(Vector2 box, Vector2 half, Vector2 circle, float r)
		{
			float dx = Math.Max(Math.Abs(circle.x - box.x) - half.x, 0), dy = Math.Max(Math.Abs(circle.y - box.y) - half.y, 0);
			return dx * dx + dy * dy < r * r;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 Half
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Math.Abs(s.x) * size.x / 2, Math.Abs(s.y) * size.y / 2);
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float Radius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		internal override Vector2 Half { get { return new Vector2(Radius, Radius); } }
	}

	/// <summary>
	/// Pushes the bodies inside its object's collider, on the layers of colliderMask, along x.
	/// </summary>
	public class AreaEffector2D : Behaviour
	{
		public float forceMagnitude;
		public int colliderMask = -1;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			radius = Math.Max(radius, 1e-4f);
			return Engine.All<Collider2D>().Where(c => c.Overlaps(point, new Vector2(radius, radius), radius)).ToArray();
		}

		internal static void Clear() { touching.Clear(); }

		internal static void Step(float dt)
		{
			List<Collider2D> colliders = Engine.All<Collider2D>();
			foreach (Rigidbody2D body in Engine.All<Rigidbody2D>())
			{
				Vector2 f = body.force;
				body.force = Vector2.zero;
				List<Collider2D> own = colliders.Where(c => ReferenceEquals(c.attachedRigidbody, body)).ToList();
				foreach (AreaEffector2D area in Engine.All<AreaEffector2D>())
				{
					Collider2D shape = area.GetComponent<Collider2D>();
					if (shape != null && (area.colliderMask & 1 << body.gameObject.layer) != 0 && own.Any(c => c != shape && c.Overlaps(shape)))
						f += new Vector2(area.forceMagnitude, 0);
				}
				body.velocity += (gravity * body.gravityScale + f / body.mass) * dt;
				body.transform.position += (Vector3)(body.velocity * dt);
				foreach (Collider2D c in own.Where(c => !c.isTrigger))
					foreach (Collider2D ground in colliders.Where(g => !g.isTrigger && g.attachedRigidbody == null && c.Overlaps(g)))
					{
						Vector2 d = c.Center - ground.Center, reach = c.Half + ground.Half;
						float px = reach.x - Math.Abs(d.x), py = reach.y - Math.Abs(d.y);
						body.transform.position += py <= px ? new Vector3(0, Math.Sign(d.y) * py) : new Vector3(Math.Sign(d.x) * px, 0);
						body.velocity = Vector2.zero;
					}
			}
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && !ReferenceEquals(ra, rb) && a.Overlaps(b))
						now.Add(Tuple.Create(a, b));
				}
			List<Tuple<Collider2D, Collider2D>> entered = now.Where(p => !touching.Contains(p)).ToList();
			touching = now;
			foreach (var pair in entered)
			{
				Trigger(pair.Item1, pair.Item2);
				Trigger(pair.Item2, pair.Item1);
			}
		}

		static void Trigger(Collider2D self, Collider2D other)
		{
			foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (b.awoken && !b.destroyed)
					Engine.Send(b, "OnTriggerEnter2D", other);
		}
	}
}
