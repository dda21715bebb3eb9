using System;
using System.Collections;
using Acme.Gui.Abstractions;
using Survival.Windows.Panels;
using UnityEngine;

namespace Survival.Views
{
	/// <summary>
	/// The HUD window: its panels are attached under it, the health bar goes into the top slot, and
	/// it reports ready one frame after it starts listening (when its panels have been laid out).
	/// </summary>
	public class HudPanelView : AbstractWindowPrefab
	{
		[SerializeField] private Transform _top;

		private Action _onInitialized;

		public void Listen(Action onInitialized)
		{
			_onInitialized = onInitialized;
			StartCoroutine(Ready());
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_onInitialized = null;
			StopAllCoroutines();
		}

		public void Attach(HealthManager health)
		{
			health.Attach(_top);
		}

		private IEnumerator Ready()
		{
			yield return null;
			if (_onInitialized != null)
				_onInitialized();
		}
	}
}
