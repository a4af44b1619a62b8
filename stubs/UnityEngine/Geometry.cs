// Stand-in of the Unity engine: Bounds, Ray, Plane and RaycastHit, computed for real.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Bounds lacks much of Unity's Bounds, such as Contains and Encapsulate, and Plane has none of
	/// Unity's Plane members.
	/// </summary>
	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 o = ray.origin, dir = ray.direction, a = min, b = max;
			double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
			float[] ov = { o.x, o.y, o.z }, dv = { dir.x, dir.y, dir.z }, av = { a.x, a.y, a.z }, bv = { b.x, b.y, b.z };
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dv[i]) < 1E-12f)
				{
					if (ov[i] < av[i] || ov[i] > bv[i]) return false;
					continue;
				}
				double t1 = (av[i] - ov[i]) / dv[i], t2 = (bv[i] - ov[i]) / dv[i];
				if (t1 > t2) { double t = t1; t1 = t2; t2 = t; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			distance = (float)Math.Max(tmin, 0.0);
			return true;
		}
	}

	public struct Ray
	{
		private Vector3 _origin;
		private Vector3 _direction;

		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

		public Vector3 origin { get { return _origin; } set { _origin = value; } }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }

		public Vector3 GetPoint(float distance) { return _origin + _direction * distance; }
	}

	public struct Plane
	{
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		/// <summary>
		/// Always the collider's Transform, where Unity gives the attached Rigidbody's Transform
		/// when there is one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
