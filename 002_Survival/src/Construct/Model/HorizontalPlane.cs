using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// The water-level plane the player builds on: where the view ray meets it.
	/// </summary>
	public class HorizontalPlane
	{
		public const float MaxDistance = 4f;

		/// <summary>
		/// False when looking up or when the plane is farther than MaxDistance.
		/// </summary>
		public bool Cast(Vector3 origin, Quaternion rotation, out Vector3 point)
		{
			Vector3 direction = rotation * Vector3.forward;
			point = Vector3.zero;
			if (direction.y >= 0f) return false;
			float distance = -origin.y / direction.y;
			if (distance > MaxDistance) return false;
			point = origin + direction * distance;
			return true;
		}
	}
}
