using UnityEngine;

namespace Survival.Components
{
	/// <summary>
	/// Makes a thing drift with the current while it floats; a hook that catches it stops that.
	/// </summary>
	public class FloatingItemComponent : MonoBehaviour
	{
		public bool IsFloating { get; set; }

		public Vector3 Speed { get; set; }

		private void Update()
		{
			if (IsFloating)
			{
				transform.position += Speed * Time.deltaTime;
			}
		}
	}
}
