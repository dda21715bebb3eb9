// Stand-in for UnityEngine.Collider (Unity engine): a shape on a GameObject for the physics queries and triggers.
// A plain Collider is a unit box; the shapes below narrow it. Shapes other than spheres count as their world bounds.
namespace UnityEngine
{
	public partial class Collider : Component
	{
		public Collider()
		{
			Physics.WatchTriggers();
		}

		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		/// <summary>World axis-aligned box around the shape.</summary>
		internal Bounds bounds => WorldBounds(LocalCenter, LocalSize);

		private protected virtual Vector3 LocalCenter => Vector3.zero;

		private protected virtual Vector3 LocalSize => Vector3.one;

		internal bool IsActive => enabled && gameObject != null && gameObject.activeInHierarchy;

		private protected Bounds WorldBounds(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 e = size * 0.5f;
			Vector3 lo = Vector3.positiveInfinity;
			Vector3 hi = Vector3.negativeInfinity;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
				Vector3 p = t.TransformPoint(corner);
				lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
				hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		/// <summary>Does a sphere touch the shape?</summary>
		internal virtual bool OverlapsSphere(Vector3 center, float radius) => bounds.SqrDistance(center) <= radius * radius;

		internal bool Overlaps(Collider other)
		{
			if (other is SphereCollider sphere)
			{
				return OverlapsSphere(sphere.WorldCenter, sphere.WorldRadius);
			}
			if (this is SphereCollider self)
			{
				return other.OverlapsSphere(self.WorldCenter, self.WorldRadius);
			}
			return bounds.Intersects(other.bounds);
		}

		/// <summary>
		/// Sweeps a sphere of the given radius (0 for a ray) along the ray. Like Unity, a shape the sweep starts in
		/// is not hit.
		/// </summary>
		internal virtual bool Cast(Ray ray, float radius, out float distance, out Vector3 normal)
		{
			Bounds b = bounds;
			b.extents += new Vector3(radius, radius, radius);
			distance = 0f;
			normal = Vector3.zero;
			if (b.Contains(ray.origin))
			{
				return false;
			}
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = Axis(ray.origin, axis);
				float d = Axis(ray.direction, axis);
				float lo = Axis(b.min, axis);
				float hi = Axis(b.max, axis);
				if (Mathf.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				float enter = Mathf.Min(t1, t2);
				if (enter > near)
				{
					near = enter;
					float side = d > 0f ? -1f : 1f;
					normal = axis == 0 ? new Vector3(side, 0f, 0f) : axis == 1 ? new Vector3(0f, side, 0f) : new Vector3(0f, 0f, side);
				}
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (near < 0f || near > far)
			{
				return false;
			}
			distance = near;
			return true;
		}

		private static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
	}
}
