// Stand-in for UnityEngine.Camera (Unity engine): Camera.main, screen rays and screen points through a plain
// pinhole camera (Unity's default 60 degree vertical field of view) over Screen.width x Screen.height.
namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		private const float NearClipPlane = 0.3f;
		private const float FieldOfView = 60f;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		public int pixelHeight => Screen.height;

		/// <summary>The ray from the near plane through a screen point (pixels, origin bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tanHalf = Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			var local = new Vector3((position.x / Screen.width * 2f - 1f) * tanHalf * aspect, (position.y / Screen.height * 2f - 1f) * tanHalf, 1f);
			Transform t = transform;
			return new Ray(t.position + t.rotation * (local * NearClipPlane), t.rotation * local);
		}

		/// <summary>The screen point (pixels, origin bottom left) of a world point; z is its depth ahead of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float tanHalf = Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / local.z / (tanHalf * aspect) + 1f) * 0.5f * Screen.width,
				(local.y / local.z / tanHalf + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
