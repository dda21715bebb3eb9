using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// The ghost of the piece about to be built, shown where it would go: its right look where the
	/// piece can be built, its wrong look elsewhere.
	/// </summary>
	public class BuilderPreview : MonoBehaviour
	{
		[SerializeField] private GameObject _right;
		[SerializeField] private GameObject _wrong;
		private Vector3 _gizmoPosition;

		public void Right(Construction construction, Vector3 position, Quaternion rotation)
		{
			Place(position, rotation, true);
		}

		public void Wrong(Construction construction, Vector3 position, Quaternion rotation)
		{
			Place(position, rotation, false);
		}

		private void Place(Vector3 position, Quaternion rotation, bool right)
		{
			transform.position = position;
			transform.rotation = rotation;
			_right.SetActive(right);
			_wrong.SetActive(!right);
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
