using Acme.Gui.Abstractions;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views.Panels
{
	/// <summary>
	/// The hit indicators: the whole screen flashes for a hit, an edge flashes for a hit from a place
	/// (the side it came from).
	/// </summary>
	public class UIHudDamagePanel : AbstractPanel
	{
		[SerializeField] private UIAlphaDecaying _damage;
		[SerializeField] private UIZoneDamage _zone;

		public void OnDamage(int amount)
		{
			_damage.Act(amount);
		}

		public void OnDamageZone(int amount, Vector3 position)
		{
			_zone.Act(amount, position);
		}
	}
}
