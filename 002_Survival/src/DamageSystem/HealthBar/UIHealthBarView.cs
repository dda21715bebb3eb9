using UnityEngine;

namespace DamageSystem.HealthBar
{
	/// <summary>
	/// The HUD layer that holds the enemies' health bars, made from the one bar template.
	/// </summary>
	public class UIHealthBarView : MonoBehaviour
	{
		[SerializeField] private UIHealthBarPanel _template;

		public UIHealthBarPanel Create(Transform target)
		{
			UIHealthBarPanel panel = Instantiate(_template, transform, false);
			panel.gameObject.SetActive(true);
			panel.Target = target;
			panel.Show(false);
			return panel;
		}
	}
}
