// Plain stand-in of the Unity engine's 2D physics (not Unity): axis-aligned shapes, gravity and forces,
// wheel motors, push-out from solid colliders with an exact rest, trigger and collision messages,
// OverlapCircle and the point Raycast. No rotation dynamics and no friction model beyond a grounded
// body slowing down. A body put to Sleep() stands still (and a sleeping wheel drives nothing) until a force
// or a change of body type wakes it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public enum RigidbodyConstraints2D { None, FreezeRotation }

	public class PhysicsMaterial2D : Object { }

	public struct JointMotor2D { public float motorSpeed, maxMotorTorque; }

	public class Rigidbody2D : Component
	{
		RigidbodyType2D type;
		internal Vector2 pendingForce;
		internal bool sleeping;
		public Vector2 velocity;
		public float angularVelocity, mass = 1;
		public Vector2 centerOfMass;
		public RigidbodyConstraints2D constraints;
		public RigidbodyType2D bodyType { get { return type; } set { type = value; sleeping = false; } }
		public void Sleep() { sleeping = true; velocity = Vector2.zero; angularVelocity = 0; }
		public void AddForce(Vector2 force) { pendingForce += force; sleeping = false; }
		public void AddRelativeForce(Vector2 force) { AddForce(transform.rotation * (Vector3)force); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;
		internal virtual Vector2 Extent { get { return new Vector2(0.5f, 0.5f); } }

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.prefab; } }

		internal Rigidbody2D Body
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
				return null;
			}
		}

		/// <summary>The axis-aligned box around the transformed shape.</summary>
		internal Box Bounds
		{
			get
			{
				float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
				var e = Extent;
				foreach (var corner in new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, -1), new Vector2(1, 1) })
				{
					Vector3 p = transform.TransformPoint(new Vector3(offset.x + corner.x * e.x, offset.y + corner.y * e.y, 0));
					minX = Mathf.Min(minX, p.x); maxX = Mathf.Max(maxX, p.x);
					minY = Mathf.Min(minY, p.y); maxY = Mathf.Max(maxY, p.y);
				}
				return new Box { minX = minX, minY = minY, maxX = maxX, maxY = maxY };
			}
		}
	}

	internal struct Box { public float minX, minY, maxX, maxY; }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Extent { get { return size * 0.5f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Extent { get { return new Vector2(radius, radius); } }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class WheelJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public JointMotor2D motor;
		public bool useMotor;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static IEnumerable<Collider2D> Colliders()
		{
			return Engine.objects.ToArray().SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.Live);
		}

		static bool Meets(Box a, Box b, float margin)
		{
			return a.minX <= b.maxX + margin && b.minX <= a.maxX + margin && a.minY <= b.maxY + margin && b.minY <= a.maxY + margin;
		}

		static bool RidesOnDynamic(Transform t)
		{
			for (t = t.parent; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb && rb.bodyType == RigidbodyType2D.Dynamic) return true;
			return false;
		}

		static bool Inside(Collider2D c, Transform root)
		{
			for (var t = c.transform; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (var c in Colliders())
			{
				var b = c.Bounds;
				// Distance is measured to the axis-aligned box around each shape, so a circle
				// collider counts as a square. Unity tests the real shape.
				float dx = point.x - Mathf.Clamp(point.x, b.minX, b.maxX), dy = point.y - Mathf.Clamp(point.y, b.minY, b.maxY);
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && dx * dx + dy * dy <= radius * radius) return c;
			}
			return null;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			// Only colliders whose box holds the origin itself are hit, and direction and distance
			// are ignored. Unity casts along the direction up to the given distance.
			return new RaycastHit2D { collider = Colliders().FirstOrDefault(c => Meets(c.Bounds, new Box { minX = origin.x, minY = origin.y, maxX = origin.x, maxY = origin.y }, 0)) };
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			var all = Colliders().ToList();
			// Only dynamic bodies move, whereas in Unity a kinematic body also moves by its
			// velocity.
			var moving = Engine.objects.ToArray().Select(go => go.GetComponent<Rigidbody2D>())
				.Where(rb => rb != null && rb.gameObject.activeInHierarchy && rb.bodyType == RigidbodyType2D.Dynamic && !rb.sleeping
					&& !RidesOnDynamic(rb.transform)).ToList();
			foreach (var rb in moving)
			{
				var own = all.Where(c => !c.isTrigger && Inside(c, rb.transform)).ToList();
				var solid = all.Where(c => !c.isTrigger && !Inside(c, rb.transform)).Select(c => c.Bounds).ToList();
				bool Touches(Collider2D c) { var a = c.Bounds; return solid.Any(b => Meets(a, b, 0.01f)); }
				rb.velocity += gravity * dt + rb.pendingForce * (dt / rb.mass);
				rb.pendingForce = Vector2.zero;
				bool driven = false;
				foreach (var joint in rb.gameObject.GetComponents<WheelJoint2D>())
				{
					var wheel = joint.connectedBody;
					if (!joint.enabled || !joint.useMotor || wheel == null || wheel.sleeping) continue;
					var circle = wheel.GetComponent<CircleCollider2D>();
					if (circle == null || !circle.Live || !Touches(circle)) continue;
					var scale = wheel.transform.lossyScale;
					float radius = circle.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
					// The motor sets the body's horizontal speed directly, with maxMotorTorque
					// over mass as the per-second limit. In Unity the motor applies torque to spin
					// the wheel.
					rb.velocity.x = Mathf.MoveTowards(rb.velocity.x, -joint.motor.motorSpeed * Mathf.Deg2Rad * radius, joint.motor.maxMotorTorque / rb.mass * dt);
					driven = true;
				}
				if (!driven && own.Any(Touches)) rb.velocity.x = Mathf.MoveTowards(rb.velocity.x, 0, 10 * dt);
				var before = rb.transform.position;
				rb.transform.position = before + (Vector3)(rb.velocity * dt);
				for (int pass = 0; pass < 3; pass++)
					foreach (var c in own)
						foreach (var b in solid)
						{
							var a = c.Bounds;
							if (!Meets(a, b, -1e-5f)) continue;
							float up = b.maxY - a.minY, down = a.maxY - b.minY, right = b.maxX - a.minX, left = a.maxX - b.minX;
							float dy = up < down ? up : -down, dx = right < left ? right : -left;
							if (Mathf.Abs(dy) <= Mathf.Abs(dx)) { rb.transform.position += new Vector3(0, dy, 0); rb.velocity.y = 0; }
							else { rb.transform.position += new Vector3(dx, 0, 0); rb.velocity.x = 0; }
						}
				var after = rb.transform.position;
				if (Mathf.Abs(after.x - before.x) < 1e-4f && Mathf.Abs(after.y - before.y) < 1e-4f) rb.transform.position = before;
			}
			Contacts(all, moving);
		}

		static void Contacts(List<Collider2D> all, List<Rigidbody2D> moving)
		{
			var now = new HashSet<(Collider2D, Collider2D)>();
			var bounds = all.ToDictionary(c => c, c => c.Bounds, ReferenceEqualityComparer.Instance);
			foreach (var rb in moving)
				foreach (var c in all.Where(c => Inside(c, rb.transform)))
					foreach (var s in all.Where(s => !Inside(s, rb.transform)))
					{
						var pair = c.GetHashCode() < s.GetHashCode() ? (c, s) : (s, c);
						// Only enter messages are sent, with no exit or stay messages as Unity
						// also sends.
						if (!c.Live || !s.Live || !Meets(bounds[c], bounds[s], 0.01f) || !now.Add(pair) || touching.Contains(pair)) continue;
						bool trigger = c.isTrigger || s.isTrigger;
						Send(c, s, trigger);
						if (c.Live && s.Live) Send(s, c, trigger);
					}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send(Collider2D to, Collider2D other, bool trigger)
		{
			object arg = trigger ? (object)other : new Collision2D { collider = other };
			var targets = new List<GameObject> { to.gameObject };
			var body = to.Body;
			if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
			foreach (var go in targets)
				foreach (var mb in go.GetComponents<MonoBehaviour>())
					Engine.Call(mb, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg);
		}
	}
}
