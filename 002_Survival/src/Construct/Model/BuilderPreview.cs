using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// The ghost of the piece about to be built: shown where it would go, marked right or wrong.
	/// </summary>
	public class BuilderPreview : MonoBehaviour
	{
		private Construction _construction;
		private bool _isRight;
		private Vector3 _gizmoPosition;

		public void Right(Construction construction, Vector3 position, Quaternion rotation)
		{
			Place(construction, position, rotation, true);
		}

		public void Wrong(Construction construction, Vector3 position, Quaternion rotation)
		{
			Place(construction, position, rotation, false);
		}

		private void Place(Construction construction, Vector3 position, Quaternion rotation, bool right)
		{
			_construction = construction;
			_isRight = right;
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
