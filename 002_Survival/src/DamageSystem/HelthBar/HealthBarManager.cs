using System.Collections.Generic;
using DamageSystem.HealthBar;
using UnityEngine;

namespace DamageSystem.HelthBar
{
	/// <summary>
	/// Gives each enemy a health bar on the HUD and takes it away with the enemy.
	/// </summary>
	public class HealthBarManager
	{
		private readonly UIHealthBarView _view;
		private readonly Dictionary<GameObject, UIHealthBarPanel> _bars = new Dictionary<GameObject, UIHealthBarPanel>();

		public HealthBarManager(UIHealthBarView view)
		{
			_view = view;
		}

		public UIHealthBarPanel Create(GameObject target)
		{
			Remove(target);
			UIHealthBarPanel panel = _view.Create(target.transform);
			_bars[target] = panel;
			return panel;
		}

		public void Remove(GameObject target)
		{
			if (target is null || !_bars.TryGetValue(target, out UIHealthBarPanel panel)) return;
			_bars.Remove(target);
			if (panel != null)
			{
				Object.Destroy(panel.gameObject);
			}
		}
	}
}
