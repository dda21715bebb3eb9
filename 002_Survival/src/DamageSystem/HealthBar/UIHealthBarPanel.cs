using UnityEngine;

namespace DamageSystem.HealthBar
{
	/// <summary>
	/// One enemy's health bar on the HUD. It follows its target on screen and is shown only while
	/// the enemy allows it (AvailableToShow, set after the first hit) and stands in front of the
	/// camera.
	/// </summary>
	public class UIHealthBarPanel : MonoBehaviour
	{
		[SerializeField] private GameObject _content;
		[SerializeField] private Transform _fill;
		[SerializeField] private float _height = 2f;

		public bool AvailableToShow { get; set; }

		public float Value { get; private set; } = 1f;

		public Transform Target { get; set; }

		public void SetNormalizedValue(float value)
		{
			Value = Mathf.Clamp01(value);
			_fill.localScale = new Vector3(Value, 1f, 1f);
		}

		public void Show(bool show)
		{
			_content.SetActive(show);
		}

		private void LateUpdate()
		{
			Camera camera = Camera.main;
			if (Target == null || camera == null)
			{
				Show(false);
				return;
			}

			Vector3 screen = camera.WorldToScreenPoint(Target.position + Vector3.up * _height);
			Show(AvailableToShow && screen.z > 0f);
			transform.position = screen;
		}
	}
}
