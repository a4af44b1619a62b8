// Stand-in of the Unity engine: colliders (their world-space bounds), Rigidbody, PhysicMaterial and Physics queries; plain, no dynamics besides velocity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0, Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotation = 112, FreezeAll = 126
	}

	public enum RigidbodyInterpolation
	{
		Interpolate = 1
	}

	public sealed class PhysicMaterial : Object
	{
		internal PhysicMaterial() { }
	}

	public class Collider : Component
	{
		bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }

		public Bounds bounds
		{
			get
			{
				Vector3 e = Extents();
				Vector3 s = transform.lossyScale;
				// Extents are scaled but not rotated, so the box matches the world bounds only for
				// unrotated colliders; a sphere is also scaled per axis, where Unity scales its
				// radius by the largest scale component.
				return new Bounds(transform.TransformPoint(LocalCenter()), new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z)) * 2f);
			}
		}

		internal virtual Vector3 LocalCenter() { return Vector3.zero; }
		internal virtual Vector3 Extents() { return Vector3.zero; }

		internal bool Live { get { return !destroyed && m_enabled && m_go.inScene && m_go.activeInHierarchy; } }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
					foreach (Component c in t.m_go.components) if (c is Rigidbody && !c.destroyed) return (Rigidbody)c;
				return null;
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 Extents() { return size * 0.5f; }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 Extents() { return new Vector3(radius, radius, radius); }
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 Extents() { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Force is applied like Acceleration, as if the mass were 1; Unity divides Force by
			// the body's mass.
			if (mode == ForceMode.Acceleration) velocity = velocity + force * Time.fixedDeltaTime;
			else if (mode == ForceMode.Force) velocity = velocity + force * Time.fixedDeltaTime;
			else velocity = velocity + force;
		}
	}

	public sealed class Physics
	{
		public const int DefaultRaycastLayers = -5;

		// Hook of the touch stand-in: the next Raycast of a ray from the main camera's ScreenPointToRay whose mask admits this
		// object's layer hits it, once. A placeholder scene object's layer is not known (the level is not loaded): any mask admits it.
		public static GameObject touchHit;

		internal static Ray lastScreenRay;
		internal static Camera lastScreenCamera;
		static readonly Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in PlayerLoop.all)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is Collider && ((Collider)c).Live) list.Add((Collider)c);
			}
			return list;
		}

		static bool InMask(Collider c, int mask) { return (mask & (1 << c.m_go.layer)) != 0; }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> list = new List<Collider>();
			// Distance is measured to the collider's bounds box, not to its shape as in Unity.
			foreach (Collider c in Colliders()) if (InMask(c, layerMask) && Distance(c.bounds, position) <= radius) list.Add(c);
			return list.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			GameObject target = touchHit;
			if (target != null && SameRay(ray, lastScreenRay) && lastScreenCamera != null && lastScreenCamera.CompareTag("MainCamera")
				&& (target.placeholder || (layerMask & (1 << target.layer)) != 0))
			{
				touchHit = null;
				Collider c = target.GetComponent<Collider>() ?? target.GetComponentInChildren<Collider>();
				Vector3 p = c != null ? c.bounds.center : target.transform.position;
				hitInfo = MakeHit(c, p, Vector3.Distance(ray.origin, p), -ray.direction);
				return true;
			}
			return Cast(ray, 0f, distance, layerMask, out hitInfo);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Cast(new Ray(start, end - start), 0f, Vector3.Distance(start, end), layerMask, out hitInfo);
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			// The capsule is swept as a ray from its midpoint against bounds grown on every axis
			// by radius plus half the point1-point2 length, not as a true capsule sweep.
			return Cast(new Ray((point1 + point2) * 0.5f, direction), radius + Vector3.Distance(point1, point2) * 0.5f, distance, layerMask, out hitInfo);
		}

		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layerMask)
		{
			return CastAll(new Ray((point1 + point2) * 0.5f, direction), radius + Vector3.Distance(point1, point2) * 0.5f, distance, layerMask).ToArray();
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layermask)
		{
			foreach (Collider c in Colliders())
			{
				if (!InMask(c, layermask)) continue;
				Bounds b = c.bounds;
				Vector3 d = end - start;
				float t = d.sqrMagnitude > 0f ? Mathf.Clamp(Vector3.Dot(b.center - start, d) / d.sqrMagnitude, 0f, 1f) : 0f;
				if (Distance(b, start + d * t) <= radius) return true;
			}
			return false;
		}

		static bool Cast(Ray ray, float inflate, float distance, int layerMask, out RaycastHit hitInfo)
		{
			List<RaycastHit> hits = CastAll(ray, inflate, distance, layerMask);
			hitInfo = new RaycastHit();
			if (hits.Count == 0) return false;
			hitInfo = hits[0];
			foreach (RaycastHit h in hits) if (h.distance < hitInfo.distance) hitInfo = h;
			return true;
		}

		static List<RaycastHit> CastAll(Ray ray, float inflate, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				if (!InMask(c, layerMask)) continue;
				Bounds b = c.bounds;
				b.size = b.size + Vector3.one * (inflate * 2f);
				float d;
				// Rays are tested against the bounds box, not the collider's shape, and the hit
				// normal is the reversed ray direction rather than the surface normal Unity
				// reports.
				if (b.IntersectRay(ray, out d) && d <= distance) hits.Add(MakeHit(c, ray.GetPoint(d), d, -ray.direction));
			}
			return hits;
		}

		static float Distance(Bounds b, Vector3 p)
		{
			Vector3 a = b.min, z = b.max;
			Vector3 q = new Vector3(Mathf.Clamp(p.x, a.x, z.x), Mathf.Clamp(p.y, a.y, z.y), Mathf.Clamp(p.z, a.z, z.z));
			return Vector3.Distance(p, q);
		}

		static bool SameRay(Ray a, Ray b) { return a.origin == b.origin && a.direction == b.direction; }

		static readonly MemberInfo hitCollider = FindColliderMember();

		static MemberInfo FindColliderMember()
		{
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (FieldInfo fi in typeof(RaycastHit).GetFields(f)) if (fi.FieldType == typeof(Collider)) return fi;
			foreach (PropertyInfo pi in typeof(RaycastHit).GetProperties(f)) if (pi.PropertyType == typeof(Collider) && pi.GetSetMethod(true) != null) return pi;
			return null;
		}

		static RaycastHit MakeHit(Collider c, Vector3 point, float distance, Vector3 normal)
		{
			RaycastHit h = new RaycastHit();
			h.point = point;
			h.distance = distance;
			h.normal = normal;
			object boxed = h;
			if (hitCollider is FieldInfo) ((FieldInfo)hitCollider).SetValue(boxed, c);
			else if (hitCollider is PropertyInfo) ((PropertyInfo)hitCollider).SetValue(boxed, c);
			return (RaycastHit)boxed;
		}

		// One fixed step: rigidbodies move by their velocity, then trigger pairs that begin or end to overlap get OnTriggerEnter/OnTriggerExit.
		internal static void Step(float dt)
		{
			foreach (GameObject go in PlayerLoop.all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					Rigidbody r = c as Rigidbody;
					if (r == null || r.destroyed || r.isKinematic) continue;
					Vector3 v = r.velocity;
					RigidbodyConstraints k = r.constraints;
					if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
					if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
					if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
					// Only velocity moves the body: gravity is not applied even when useGravity is
					// set, and bodies do not collide, unlike Unity.
					if (v.sqrMagnitude > 0f) r.transform.position = r.transform.position + v * dt;
				}
			}
			List<Collider> cs = Colliders();
			Dictionary<(int, int), (Collider, Collider)> now = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
					// Triggers are found by bounds overlap, and only OnTriggerEnter and
					// OnTriggerExit are sent; Unity also sends OnTriggerStay every physics step.
					if (a.bounds.Intersects(b.bounds)) now[a.id < b.id ? (a.id, b.id) : (b.id, a.id)] = (a, b);
				}
			foreach (KeyValuePair<(int, int), (Collider, Collider)> p in now)
				if (!touching.ContainsKey(p.Key)) Notify(p.Value, "OnTriggerEnter");
			foreach (KeyValuePair<(int, int), (Collider, Collider)> p in touching)
				if (!now.ContainsKey(p.Key) && p.Value.Item1.Live && p.Value.Item2.Live) Notify(p.Value, "OnTriggerExit");
			touching.Clear();
			foreach (KeyValuePair<(int, int), (Collider, Collider)> p in now) touching[p.Key] = p.Value;
		}

		static void Notify((Collider, Collider) p, string message)
		{
			if (p.Item1.Live) PlayerLoop.SendMessage(p.Item1.m_go, message, p.Item2, SendMessageOptions.DontRequireReceiver);
			if (p.Item2.Live) PlayerLoop.SendMessage(p.Item2.m_go, message, p.Item1, SendMessageOptions.DontRequireReceiver);
		}
	}
}
