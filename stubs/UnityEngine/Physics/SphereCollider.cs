// Stand-in for UnityEngine.SphereCollider (Unity engine): Unity's default sphere (radius 0.5 at the object's
// origin, scaled by the largest scale axis), tested exactly.
namespace UnityEngine
{
	public partial class SphereCollider : Collider
	{
		/// <summary>
		/// The radius is fixed for every sphere in this stub, unlike Unity's SphereCollider, where
		/// radius and center can be set on each collider.
		/// </summary>
		private const float Radius = 0.5f;

		internal Vector3 WorldCenter => transform.position;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		private protected override Vector3 LocalSize => Vector3.one * (Radius * 2f);

		internal override bool OverlapsSphere(Vector3 point, float r) => (WorldCenter - point).magnitude <= WorldRadius + r;

		internal override bool Cast(Ray ray, float r, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 c = WorldCenter;
			float reach = WorldRadius + r;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float k = oc.sqrMagnitude - reach * reach;
			if (k <= 0f)
			{
				return false;
			}
			float discriminant = b * b - k;
			if (discriminant < 0f)
			{
				return false;
			}
			float t = -b - Mathf.Sqrt(discriminant);
			if (t < 0f)
			{
				return false;
			}
			distance = t;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}
	}
}
