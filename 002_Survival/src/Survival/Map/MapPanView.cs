using UnityEngine;

namespace Survival.Map
{
	/// <summary>
	/// The panning map: the stick moves the map's focus point (the dummy) over the sea at _speed
	/// within _radius of the centre, and the view keeps over that point.
	/// </summary>
	public class MapPanView : MonoBehaviour
	{
		[SerializeField] private float _speed = 200f;
		[SerializeField] private float _radius = 1500f;

		public void Move(Vector3 direction, Transform target)
		{
			Vector3 position = target.position + direction * (_speed * Time.deltaTime);
			position.y = target.position.y;
			var flat = new Vector3(position.x, 0f, position.z);
			if (flat.magnitude > _radius)
			{
				flat = flat.normalized * _radius;
				position = new Vector3(flat.x, position.y, flat.z);
			}

			target.position = position;
			transform.position = new Vector3(position.x, transform.position.y, position.z);
		}
	}
}
