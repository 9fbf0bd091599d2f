// Stand-in for Unity's physics: Rigidbody integrated each fixed step (gravity, drag), colliders (sphere, capsule, box)
// with world shapes; between a rigidbody's colliders and the others, OnTriggerEnter/Stay/Exit and OnCollisionEnter/
// Stay/Exit with a plain response (push out, bounce by the materials, friction); ray and sphere casts by layer.
// Not a physics engine: just enough for a shot to fly, hit the goal frame, the keeper or a player, and enter the goal.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, detectCollisions = true, freezeRotation;
		bool kinematic;
		/// <summary>A kinematic body has no velocity of its own: making it kinematic drops what it had.</summary>
		public bool isKinematic { get => kinematic; set { if (value) velocity = angularVelocity = Vector3.zero; kinematic = value; } }
		public RigidbodyConstraints constraints;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		/// <summary>
		/// Moves the transform at once, while Unity applies MovePosition during the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector3 p) => transform.position = p;
		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		public void AddForce(Vector3 f, ForceMode m)
		{
			if (isKinematic) return;
			velocity += m switch { ForceMode.Force => f * Time.fixedDeltaTime / mass, ForceMode.Acceleration => f * Time.fixedDeltaTime, ForceMode.Impulse => f / mass, _ => f };
		}
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		/// <summary>
		/// Torque is divided by mass rather than by the inertia tensor as in Unity. Acceleration
		/// falls into the Force branch here, so it is still divided by mass, whereas Unity's
		/// Acceleration mode ignores mass.
		/// </summary>
		public void AddTorque(Vector3 t, ForceMode m = ForceMode.Force) { if (!isKinematic) angularVelocity += m == ForceMode.Impulse || m == ForceMode.VelocityChange ? t / (m == ForceMode.Impulse ? mass : 1) : t * Time.fixedDeltaTime / mass; }
		public void AddRelativeTorque(Vector3 t, ForceMode m = ForceMode.Force) => AddTorque(transform.rotation * t, m);

		internal bool Dynamic => !isKinematic && !destroyed;

		internal void IntegrateVelocity(float dt)
		{
			if (!Dynamic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			var c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
		}

		internal void Move(float dt) { if (Dynamic) transform.position += velocity * dt; }

		internal void Turn(float dt)
		{
			if (!Dynamic) return;
			var c = constraints;
			var w = angularVelocity;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0 || freezeRotation) w.x = 0;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0 || freezeRotation) w.y = 0;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0 || freezeRotation) w.z = 0;
			if (w.sqrMagnitude > 1e-10f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
		}
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction { get; set; } = 0.6f;
		public float bounciness { get; set; }
	}

	/// <summary>A collider's shape in world space: a core (a point, a segment or a box) and a radius around it.</summary>
	internal struct Shape
	{
		public bool box;
		public Vector3 a, b;
		public float r;
		public Quaternion rot;
		public Vector3 half;

		public Vector3 Closest(Vector3 p)
		{
			if (!box) return Physics.OnSegment(a, b, p);
			var l = Quaternion.Inverse(rot) * (p - a);
			l = new Vector3(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y), Mathf.Clamp(l.z, -half.z, half.z));
			return a + rot * l;
		}

		/// <summary>For a point inside the box: the normal of the nearest face and how deep the point lies.</summary>
		public Vector3 Face(Vector3 p, out float depth)
		{
			var l = Quaternion.Inverse(rot) * (p - a);
			int axis = 0; depth = float.MaxValue;
			for (int i = 0; i < 3; i++) { float d = half[i] - Math.Abs(l[i]); if (d < depth) { depth = d; axis = i; } }
			var n = Vector3.zero; n[axis] = l[axis] >= 0 ? 1 : -1;
			return rot * n;
		}

		public Bounds Bounds
		{
			get
			{
				var bb = new Bounds(a, Vector3.zero);
				if (!box) { bb.Encapsulate(b); bb.extents += Vector3.one * r; return bb; }
				for (int i = 0; i < 8; i++)
					bb.Encapsulate(a + rot * Vector3.Scale(half, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
				return bb;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public PhysicMaterial material = new PhysicMaterial(), sharedMaterial;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent) { var rb = t.gameObject.GetComponent<Rigidbody>(); if (rb != null) return rb; }
				return null;
			}
		}
		internal bool Live => enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy;
		internal virtual Shape World() => new Shape { box = true, a = transform.position, rot = transform.rotation, half = Abs(transform.lossyScale) * 0.5f };
		internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		public Bounds bounds => Live ? World().Bounds : new Bounds(transform.position, Vector3.zero);
		public bool Raycast(Ray r, out RaycastHit hit, float max) => Physics.Cast(this, World(), r, 0, max, out hit);
	}
	public class SphereCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f;
		internal override Shape World()
		{
			var s = Abs(transform.lossyScale); var c = transform.TransformPoint(center);
			return new Shape { a = c, b = c, r = radius * Math.Max(s.x, Math.Max(s.y, s.z)) };
		}
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f, height = 2; public int direction = 1;
		internal override Shape World()
		{
			var s = Abs(transform.lossyScale);
			float r = radius * Math.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
			var axis = Vector3.zero; axis[direction] = 1;
			float h = Math.Max(0, height * s[direction] * 0.5f - r) / Math.Max(1e-6f, s[direction]);
			return new Shape { a = transform.TransformPoint(center - axis * h), b = transform.TransformPoint(center + axis * h), r = r };
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Shape World() => new Shape { box = true, a = transform.TransformPoint(center), rot = transform.rotation, half = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f };
	}
	/// <summary>A mesh collider is taken as its box.</summary>
	public class MeshCollider : BoxCollider { }

	/// <summary>
	/// Carries only the other collider; Unity's ContactPoint also gives the point, normal,
	/// separation and this collider.
	/// </summary>
	public struct ContactPoint { public Collider otherCollider; }
	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
		public Vector3 relativeVelocity { get; internal set; }
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public GameObject gameObject => transform?.gameObject;
		public Transform transform => rigidbody != null ? rigidbody.transform : collider?.transform;
	}
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = -5, AllLayers = -1, IgnoreRaycastLayer = 4;
		const int MaxSubSteps = 16;
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
		{
			if (ignore) { ignoredLayers.Add((a, b)); ignoredLayers.Add((b, a)); }
			else { ignoredLayers.Remove((a, b)); ignoredLayers.Remove((b, a)); }
		}

		class Touch { public bool trigger; public Vector3 relVel; }
		static Dictionary<(Collider, Collider), Touch> touching = new Dictionary<(Collider, Collider), Touch>();

		internal static void Reset() => touching.Clear();

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			var bodies = Object.FindObjectsOfType<Rigidbody>();
			var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToArray();
			foreach (var rb in bodies) rb.IntegrateVelocity(dt);
			// a fast small body moves in sub-steps, so that it cannot pass through a post or a thin trigger
			int steps = 1;
			foreach (var c in colliders)
			{
				var rb = c.attachedRigidbody;
				if (rb == null || !rb.Dynamic || c.World().box) continue;
				steps = Math.Max(steps, Mathf.CeilToInt(rb.velocity.magnitude * dt / Math.Max(0.05f, c.World().r)));
			}
			steps = Math.Min(steps, MaxSubSteps);
			var now = new Dictionary<(Collider, Collider), Touch>();
			for (int s = 0; s < steps; s++)
			{
				foreach (var rb in bodies) rb.Move(dt / steps);
				Detect(colliders, now, touching);
			}
			foreach (var rb in bodies) rb.Turn(dt);
			var before = touching;
			touching = now;
			foreach (var kv in now)
			{
				string phase = before.ContainsKey(kv.Key) ? "Stay" : "Enter";
				Deliver(kv.Key.Item1, kv.Key.Item2, kv.Value, phase);
			}
			foreach (var kv in before)
				if (!now.ContainsKey(kv.Key) && Eligible(kv.Key.Item1, kv.Key.Item2, out _)) Deliver(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit");
		}

		/// <summary>Whether two colliders meet at all, and whether as triggers (Unity's rules: a rigidbody on one side; a collision needs a moving one).</summary>
		static bool Eligible(Collider a, Collider b, out bool trigger)
		{
			trigger = a.isTrigger || b.isTrigger;
			if (!a.Live || !b.Live) return false;
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if (ra == null && rb == null || ra == rb) return false;
			if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions)) return false;
			if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) return false;
			return trigger || (ra != null && ra.Dynamic) || (rb != null && rb.Dynamic);
		}

		/// <summary>Pairs that touched in the last step stay in contact while they are less than this apart, as a resting body does.</summary>
		const float ContactOffset = 0.01f;

		static void Detect(Collider[] colliders, Dictionary<(Collider, Collider), Touch> now, Dictionary<(Collider, Collider), Touch> before)
		{
			var shapes = colliders.Select(c => c.World()).ToArray();
			var boxes = shapes.Select(s => s.Bounds).ToArray();
			var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
			for (int i = 0; i < colliders.Length; i++)
			{
				if (bodies[i] == null) continue;
				for (int j = 0; j < colliders.Length; j++)
				{
					if (j == i || (bodies[j] != null && j < i)) continue;
					if (!Overlap(boxes[i], boxes[j]) || !Eligible(colliders[i], colliders[j], out bool trigger)) continue;
					var key = (colliders[i], colliders[j]);
					Contact(shapes[i], shapes[j], out var n, out float depth);
					if (depth <= (before.ContainsKey(key) || now.ContainsKey(key) ? -ContactOffset : 0)) continue;
					Rigidbody ra = bodies[i], rb = bodies[j];
					var relVel = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
					if (!now.ContainsKey(key)) now[key] = new Touch { trigger = trigger, relVel = relVel };
					if (!trigger) Respond(colliders[i], colliders[j], ra, rb, n, Math.Max(0, depth));
				}
			}
		}

		static bool Overlap(Bounds a, Bounds b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

		/// <summary>How far two shapes go into each other (negative: how far apart they are); the normal points from b to a.</summary>
		internal static void Contact(Shape a, Shape b, out Vector3 normal, out float depth)
		{
			Closest(a, b, out var pa, out var pb);
			var d = pa - pb; float dist = d.magnitude;
			depth = a.r + b.r - dist;
			normal = Vector3.up;
			if (dist > 1e-5f) normal = d / dist;
			else if (b.box) { normal = b.Face(pa, out float inside); depth = a.r + inside; }
			else if (a.box) { normal = -a.Face(pb, out float inside); depth = b.r + inside; }
		}

		static void Closest(Shape a, Shape b, out Vector3 pa, out Vector3 pb)
		{
			if (!a.box && !b.box) { Segments(a.a, a.b, b.a, b.b, out pa, out pb); return; }
			pa = a.box ? a.a : (a.a + a.b) * 0.5f;
			pb = b.Closest(pa);
			for (int i = 0; i < 8; i++) { pa = a.Closest(pb); pb = b.Closest(pa); }
		}

		internal static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			var ab = b - a; float l = ab.sqrMagnitude;
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}

		static void Segments(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r), s, t;
			if (a < 1e-12f && e < 1e-12f) { c1 = p1; c2 = p2; return; }
			if (a < 1e-12f) { s = 0; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-12f) { t = 0; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), den = a * e - b * b;
					s = den > 1e-12f ? Mathf.Clamp01((b * f - c * e) / den) : 0;
					t = (b * s + f) / e;
					if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
					else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			c1 = p1 + d1 * s; c2 = p2 + d2 * t;
		}

		/// <summary>Pushes the moving bodies apart and takes away the closing speed: bounce by the materials, friction along the surface.</summary>
		static void Respond(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Vector3 n, float depth)
		{
			float ia = ra != null && ra.Dynamic ? 1 / ra.mass : 0, ib = rb != null && rb.Dynamic ? 1 / rb.mass : 0, sum = ia + ib;
			if (sum <= 0) return;
			if (ia > 0) ra.transform.position += n * depth * ia / sum;
			if (ib > 0) rb.transform.position -= n * depth * ib / sum;
			var va = ia > 0 ? ra.velocity : Vector3.zero; var vb = ib > 0 ? rb.velocity : Vector3.zero;
			var rel = va - vb;
			float vn = Vector3.Dot(rel, n);
			if (vn >= 0) return;
			// a slow closing speed (a body resting on the ground) does not bounce
			float bounce = vn < -1 ? (Material(a).bounciness + Material(b).bounciness) * 0.5f : 0;
			float j = -(1 + bounce) * vn / sum;
			var tangent = rel - n * vn;
			float friction = (Material(a).dynamicFriction + Material(b).dynamicFriction) * 0.5f;
			var jt = tangent.sqrMagnitude > 1e-12f ? -tangent.normalized * Math.Min(tangent.magnitude / sum, friction * j) : Vector3.zero;
			var impulse = n * j + jt;
			if (ia > 0) ra.velocity += impulse * ia;
			if (ib > 0) rb.velocity -= impulse * ib;
		}

		static PhysicMaterial Material(Collider c) => c.sharedMaterial ?? c.material ?? new PhysicMaterial();

		static void Deliver(Collider a, Collider b, Touch t, string phase)
		{
			if (t.trigger)
			{
				Send(a, "OnTrigger" + phase, b);
				Send(b, "OnTrigger" + phase, a);
				return;
			}
			bool exit = phase == "Exit";
			Send(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = -t.relVel,
				contacts = exit ? new ContactPoint[0] : new[] { new ContactPoint { otherCollider = b } } });
			Send(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = t.relVel,
				contacts = exit ? new ContactPoint[0] : new[] { new ContactPoint { otherCollider = a } } });
		}

		/// <summary>A physics message goes to the collider's object and to its rigidbody's object (disabled behaviours too, as in Unity).</summary>
		static void Send(Collider self, string message, object arg)
		{
			if (self.destroyed || self.gameObject == null) return;
			var rb = self.attachedRigidbody;
			foreach (var go in rb != null && rb.gameObject != self.gameObject ? new[] { self.gameObject, rb.gameObject } : new[] { self.gameObject })
				foreach (var mb in go.GetComponents<MonoBehaviour>())
					if (!mb.destroyed && mb.awoken && !Engine.destroyQueue.Contains(mb)) Engine.Call(mb, message, arg, true);
		}

		// ---- queries ----
		static IEnumerable<Collider> Colliders(int mask) => Object.FindObjectsOfType<Collider>().Where(c => c.Live && ((1 << c.gameObject.layer) & mask) != 0);

		/// <summary>A ray (radius 0) or a moving sphere against one collider's shape.</summary>
		internal static bool Cast(Collider c, Shape s, Ray r, float radius, float max, out RaycastHit hit)
		{
			hit = default;
			// An unlimited distance is cut to 10000 here, while Unity keeps it unlimited.
			if (float.IsInfinity(max)) max = 10000;
			float t;
			if (s.box && radius <= 0)
			{
				var lo = Quaternion.Inverse(s.rot) * (r.origin - s.a);
				var ld = Quaternion.Inverse(s.rot) * r.direction;
				if (!new Bounds(Vector3.zero, s.half * 2).IntersectRay(new Ray(lo, ld), out t) || t > max) return false;
			}
			else
			{
				var end = r.GetPoint(max);
				Closest(new Shape { a = r.origin, b = end }, s, out var pr, out var ps);
				float dist = (pr - ps).magnitude, reach = s.r + radius;
				if (dist > reach) return false;
				// A ray or sphere whose origin is already inside a sphere or capsule gets a hit at
				// distance 0 here, while Unity's raycasts do not report colliders that contain the
				// ray's origin.
				t = Mathf.Max(0, Vector3.Dot(pr - r.origin, r.direction) - Mathf.Sqrt(reach * reach - dist * dist));
			}
			var point = r.GetPoint(t);
			var normal = (point - s.Closest(point)).normalized;
			hit = new RaycastHit { collider = c, distance = t, point = point, normal = normal == Vector3.zero ? -r.direction : normal };
			return true;
		}

		/// <summary>
		/// Hits come back sorted by distance here; Unity returns RaycastAll results in no set
		/// order.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray r, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers) => SphereCastAll(r, 0, max, mask);
		public static bool Raycast(Ray r, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers) => RaycastAll(r, max, mask).Length > 0;
		public static RaycastHit[] SphereCastAll(Ray r, float radius, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers) =>
			Colliders(mask).Select(c => Cast(c, c.World(), r, radius, max, out var h) ? (RaycastHit?)h : null)
				.Where(h => h != null).Select(h => h.Value).OrderBy(h => h.distance).ToArray();
		/// <summary>
		/// The capsule is cast as one sphere from its midpoint, with half its length added to the
		/// radius. This is a looser shape than Unity's true capsule sweep.
		/// </summary>
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 dir, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers) =>
			SphereCastAll(new Ray((p1 + p2) * 0.5f, dir), radius + (p1 - p2).magnitude * 0.5f, max, mask).Length > 0;
	}
}
