using UnityEngine;

namespace DamageSystem.HealthBar
{
	/// <summary>
	/// The HUD layer that holds the enemies' health bars, made from the one bar template. Made
	/// hidden, as every HUD prefab is, it shows with its first bar.
	/// </summary>
	public class UIHealthBarView : MonoBehaviour
	{
		[SerializeField] private UIHealthBarPanel _template;

		public UIHealthBarPanel Create(Transform target)
		{
			gameObject.SetActive(true);
			UIHealthBarPanel panel = Instantiate(_template, transform, false);
			panel.gameObject.SetActive(true);
			panel.Target = target;
			panel.Show(false);
			return panel;
		}
	}
}
