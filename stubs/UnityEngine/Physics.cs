// Stand-in for Unity's physics: Rigidbody integrated each fixed step (gravity, drag), colliders with world bounds,
// and ray and sphere casts against those bounds. Not a physics engine.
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
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, detectCollisions = true, freezeRotation;
		public RigidbodyConstraints constraints;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void MovePosition(Vector3 p) => transform.position = p;
		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		public void AddForce(Vector3 f, ForceMode m)
		{
			if (isKinematic) return;
			velocity += m switch { ForceMode.Force => f * Time.fixedDeltaTime / mass, ForceMode.Acceleration => f * Time.fixedDeltaTime, ForceMode.Impulse => f / mass, _ => f };
		}
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		public void AddTorque(Vector3 t, ForceMode m = ForceMode.Force) { if (!isKinematic) angularVelocity += m == ForceMode.Impulse || m == ForceMode.VelocityChange ? t / (m == ForceMode.Impulse ? mass : 1) : t * Time.fixedDeltaTime / mass; }
		public void AddRelativeTorque(Vector3 t, ForceMode m = ForceMode.Force) => AddTorque(transform.rotation * t, m);

		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			var c = constraints;
			var v = velocity;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			transform.position += v * dt;
			var w = angularVelocity;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0 || freezeRotation) w.x = 0;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0 || freezeRotation) w.y = 0;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0 || freezeRotation) w.z = 0;
			if (w.sqrMagnitude > 1e-10f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public PhysicMaterial material = new PhysicMaterial(), sharedMaterial;
		internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);
		public Bounds bounds
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return new Bounds(transform.position, Vector3.zero);
				var lb = LocalBounds; var b = new Bounds(transform.TransformPoint(lb.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(lb.center + Vector3.Scale(lb.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
		public bool Raycast(Ray r, out RaycastHit hit, float max)
		{
			hit = default;
			if (!bounds.IntersectRay(r, out var d) || d > max) return false;
			hit = new RaycastHit { collider = this, distance = d, point = r.GetPoint(d), normal = -r.direction };
			return true;
		}
	}
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; internal override Bounds LocalBounds => new Bounds(center, Vector3.one * radius * 2); }
	public class CapsuleCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f, height = 2; public int direction = 1;
		internal override Bounds LocalBounds { get { var s = Vector3.one * radius * 2; s[direction] = Math.Max(height, radius * 2); return new Bounds(center, s); } }
	}

	public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; public float separation; }
	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
		public Vector3 relativeVelocity { get; internal set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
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
		internal static void Step()
		{
			foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(Time.fixedDeltaTime);
		}
		static IEnumerable<Collider> Colliders(int mask) => Object.FindObjectsOfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & mask) != 0);

		public static RaycastHit[] RaycastAll(Ray r, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers) =>
			Colliders(mask).Select(c => c.Raycast(r, out var h, max) ? (RaycastHit?)h : null).Where(h => h != null).Select(h => h.Value).OrderBy(h => h.distance).ToArray();
		public static bool Raycast(Ray r, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers) => RaycastAll(r, max, mask).Length > 0;
		public static bool Raycast(Ray r, out RaycastHit hit, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers)
		{
			var all = RaycastAll(r, max, mask); hit = all.FirstOrDefault(); return all.Length > 0;
		}
		public static RaycastHit[] SphereCastAll(Ray r, float radius, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers) =>
			Colliders(mask).Select(c =>
			{
				var b = c.bounds; b.extents += Vector3.one * radius;
				return b.IntersectRay(r, out var d) && d <= max ? (RaycastHit?)new RaycastHit { collider = c, distance = d, point = r.GetPoint(d), normal = -r.direction } : null;
			}).Where(h => h != null).Select(h => h.Value).OrderBy(h => h.distance).ToArray();
		public static bool SphereCast(Ray r, float radius, out RaycastHit hit, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers)
		{
			var all = SphereCastAll(r, radius, max, mask); hit = all.FirstOrDefault(); return all.Length > 0;
		}
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 dir, out RaycastHit hit, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers) =>
			SphereCast(new Ray((p1 + p2) * 0.5f, dir), radius + (p1 - p2).magnitude * 0.5f, out hit, max, mask);
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 dir, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers) =>
			CapsuleCast(p1, p2, radius, dir, out _, max, mask);
	}
}
