using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// The ghost of the piece about to be built, shown where it would go.
	/// </summary>
	public class BuilderPreview : MonoBehaviour
	{
		private Vector3 _gizmoPosition;

		public void Right(Construction construction, Vector3 position, Quaternion rotation)
		{
			Place(position, rotation);
		}

		public void Wrong(Construction construction, Vector3 position, Quaternion rotation)
		{
			Place(position, rotation);
		}

		private void Place(Vector3 position, Quaternion rotation)
		{
			transform.position = position;
			transform.rotation = rotation;
			gameObject.SetActive(true);
		}

		public void SetPositionForGizmo(Vector3 position)
		{
			_gizmoPosition = position;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
