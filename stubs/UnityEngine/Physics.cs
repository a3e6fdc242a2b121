// Stand-in for UnityEngine's physics (colliders, rigidbodies, raycasts, trigger and collision messages): plain overlap tests; a rigidbody stops moving into what it hits, no bounce.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Impulse exists in this stub, whereas Unity's ForceMode also has Force, Acceleration and
	/// VelocityChange.
	/// </summary>
	public enum ForceMode
	{
		Impulse = 1,
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		readonly Collider other;
		readonly Vector3 relative;

		internal Collision(Collider other, Collider self)
		{
			this.other = other;
			relative = Physics.VelocityOf(other) - Physics.VelocityOf(self);
		}

		public Collider collider
		{
			get { return other; }
		}

		public GameObject gameObject
		{
			get
			{
				var body = other.attachedRigidbody;
				return body != null ? body.gameObject : other.gameObject;
			}
		}

		public Vector3 relativeVelocity
		{
			get { return relative; }
		}
	}

	public class Collider : Component
	{
		static Collider()
		{
			Physics.Hook();
		}

		public bool enabled { get; set; } = true;
		internal bool isTrigger { get; set; }

		public Bounds bounds
		{
			get { return WorldBounds(); }
		}

		internal Rigidbody attachedRigidbody
		{
			get { return gameObject.GetComponentInParent<Rigidbody>(); }
		}

		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		internal virtual bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds WorldBounds()
		{
			var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				b.Encapsulate(new Bounds(transform.TransformPoint(center + Vector3.Scale(size, corner)), Vector3.zero));
			}
			return b;
		}

		internal override bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			var start = transform.InverseTransformPoint(origin);
			var o = start - center;
			var d = transform.InverseTransformPoint(origin + direction) - start;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, es = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			var face = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < -es[i] || os[i] > es[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (-es[i] - os[i]) / ds[i], t2 = (es[i] - os[i]) / ds[i];
				if (Math.Min(t1, t2) > near)
				{
					near = Math.Min(t1, t2);
					float side = ds[i] > 0f ? -1f : 1f;
					face = new Vector3(i == 0 ? side : 0f, i == 1 ? side : 0f, i == 2 ? side : 0f);
				}
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (face == Vector3.zero || near < 0f || near > far || near > maxDistance)
			{
				return false;
			}
			hit.collider = this;
			hit.distance = near;
			hit.point = origin + direction * near;
			hit.normal = (transform.TransformPoint(center + face) - transform.TransformPoint(center)).normalized;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		float WorldRadius()
		{
			var s = transform.lossyScale;
			return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}

		internal override Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.one * (2f * WorldRadius()));
		}

		internal override bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			var centre = transform.position;
			float r = WorldRadius();
			var oc = origin - centre;
			float b = Vector3.Dot(oc, direction);
			float c = oc.sqrMagnitude - r * r;
			float disc = b * b - c;
			if (c < 0f || disc < 0f)
			{
				return false;
			}
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0f || t > maxDistance)
			{
				return false;
			}
			hit.collider = this;
			hit.distance = t;
			hit.point = origin + direction * t;
			hit.normal = (hit.point - centre).normalized;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		internal float mass = 1f;

		static Rigidbody()
		{
			Physics.Hook();
		}

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
			{
				velocity += force / mass;
			}
		}

		internal void Integrate(float dt)
		{
			velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
			// Angular velocity never decays in this stub, whereas a Unity rigidbody has a default
			// angular drag of 0.05.
			float degrees = angularVelocity.magnitude * dt * (float)(180.0 / Math.PI);
			if (degrees > 0f)
			{
				transform.rotation = Quaternion.AngleAxis(degrees, angularVelocity) * transform.rotation;
			}
		}
	}

	public static class Physics
	{
		static readonly List<Collider[]> touching = new List<Collider[]>();
		static bool hooked;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			var dir = direction.normalized;
			if (dir == Vector3.zero)
			{
				return false;
			}
			bool found = false;
			foreach (var c in Colliders())
			{
				RaycastHit hit;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(origin, dir, distance, out hit) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		internal static void Hook()
		{
			if (!hooked)
			{
				hooked = true;
				Host.FixedStepped += Step;
			}
		}

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			touching.Clear();
		}

		internal static Vector3 VelocityOf(Collider c)
		{
			var body = c.attachedRigidbody;
			return body != null ? body.velocity : Vector3.zero;
		}

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (var go in Host.objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (var c in go.components)
				{
					var col = c as Collider;
					if (col != null && col.enabled && !col.destroyed)
					{
						list.Add(col);
					}
				}
			}
			return list;
		}

		static void Step(float dt)
		{
			foreach (var go in Host.SceneObjects())
			{
				var body = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
				if (body != null && !body.isKinematic)
				{
					body.Integrate(dt);
				}
			}
			var present = Colliders();
			var bodies = present.ConvertAll(c => c.attachedRigidbody);
			var bounds = present.ConvertAll(c => c.bounds);
			var now = new List<Collider[]>();
			for (int i = 0; i < present.Count; i++)
			{
				for (int j = i + 1; j < present.Count; j++)
				{
					if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && bodies[i] == bodies[j]))
					{
						continue;
					}
					// Contact is tested on world-aligned bounding boxes, so a sphere or a rotated
					// box touches whatever its box touches; Unity tests the shapes themselves.
					if (bounds[i].Intersects(bounds[j]))
					{
						now.Add(new[] { present[i], present[j] });
					}
				}
			}
			foreach (var pair in now)
			{
				Send(pair[0], pair[1], IndexOf(touching, pair) >= 0 ? "Stay" : "Enter");
			}
			var live = new HashSet<Collider>(present, ReferenceEqualityComparer.Instance);
			foreach (var pair in touching)
			{
				if (IndexOf(now, pair) < 0 && live.Contains(pair[0]) && live.Contains(pair[1]))
				{
					Send(pair[0], pair[1], "Exit");
				}
			}
			touching.Clear();
			touching.AddRange(now);
		}

		static int IndexOf(List<Collider[]> pairs, Collider[] pair)
		{
			for (int i = 0; i < pairs.Count; i++)
			{
				var p = pairs[i];
				if ((ReferenceEquals(p[0], pair[0]) && ReferenceEquals(p[1], pair[1])) || (ReferenceEquals(p[0], pair[1]) && ReferenceEquals(p[1], pair[0])))
				{
					return i;
				}
			}
			return -1;
		}

		static bool Present(Collider c)
		{
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}

		static void Send(Collider a, Collider b, string phase)
		{
			if (!Present(a) || !Present(b))
			{
				return;
			}
			// Only triggers get Stay and Exit messages here; a solid pair gets OnCollisionEnter
			// alone, while Unity also sends OnCollisionStay and OnCollisionExit.
			if (a.isTrigger || b.isTrigger)
			{
				Notify(a, "OnTrigger" + phase, b);
				Notify(b, "OnTrigger" + phase, a);
			}
			else if (phase == "Enter")
			{
				Notify(a, "OnCollisionEnter", new Collision(b, a));
				Notify(b, "OnCollisionEnter", new Collision(a, b));
				Stop(a, b);
				Stop(b, a);
			}
		}

		// A rigidbody that touches a collider without one stops moving into it, across the face of
		// least overlap; it does not bounce.
		static void Stop(Collider moving, Collider surface)
		{
			var body = moving.attachedRigidbody;
			if (body == null || body.isKinematic || surface.attachedRigidbody != null)
			{
				return;
			}
			Bounds a = moving.bounds, b = surface.bounds;
			var overlap = new Vector3(Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x),
				Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y),
				Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z));
			var side = a.center - b.center;
			var v = body.velocity;
			if (overlap.x <= overlap.y && overlap.x <= overlap.z)
			{
				v.x = v.x * side.x < 0f ? 0f : v.x;
			}
			else if (overlap.y <= overlap.z)
			{
				v.y = v.y * side.y < 0f ? 0f : v.y;
			}
			else
			{
				v.z = v.z * side.z < 0f ? 0f : v.z;
			}
			body.velocity = v;
		}

		static void Notify(Collider self, string message, object arg)
		{
			Call(self.gameObject, message, arg);
			var body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
			{
				Call(body.gameObject, message, arg);
			}
		}

		static void Call(GameObject go, string message, object arg)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					Lifecycle.Call(c, message, arg);
				}
			}
		}
	}
}
