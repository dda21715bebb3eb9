using UnityEngine;

namespace Survival.Views
{
	/// <summary>
	/// The map camera's pan: moves by the stick input (x, z), turned like the reference object, at
	/// its speed, and stays inside its bounds.
	/// </summary>
	public class MapPanView : MonoBehaviour
	{
		[SerializeField] private float _speed = 50f;
		[SerializeField] private float _bounds = 500f;

		public void Move(Vector3 input, Transform relativeTo)
		{
			var flat = relativeTo.TransformDirection(input);
			flat.y = 0f;
			var position = transform.position + flat * _speed * Time.deltaTime;
			position.x = Mathf.Clamp(position.x, -_bounds, _bounds);
			position.z = Mathf.Clamp(position.z, -_bounds, _bounds);
			transform.position = position;
		}
	}
}
