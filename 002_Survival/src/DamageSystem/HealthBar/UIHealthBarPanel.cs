using UnityEngine;

namespace DamageSystem.HealthBar
{
	/// <summary>
	/// One enemy's health bar on the HUD, shown only while the enemy allows it (AvailableToShow,
	/// set after the first hit).
	/// </summary>
	public class UIHealthBarPanel : MonoBehaviour
	{
		[SerializeField] private GameObject _content;
		[SerializeField] private Transform _fill;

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

		/// <summary>
		/// The bar shows once the enemy allows it and hides when its enemy is gone.
		/// </summary>
		private void LateUpdate()
		{
			Show(AvailableToShow && Target != null);
		}
	}
}
