using System;
using Acme.Gui.Abstractions;
using Survival.Controllers;
using Survival.Widgets.UI.Button;
using Survival.Windows.Panels;
using UnityEngine;

namespace Survival.Views
{
	/// <summary>
	/// The backpack window: the inventory in the main slot, the opened panel (a station, a chest,
	/// the character) in the secondary slot, the status bar on top, and a close button.
	/// </summary>
	public class UIBackpackView : AbstractWindowPrefab
	{
		[SerializeField] private UISimpleButton _close;
		[SerializeField] private Transform _main;
		[SerializeField] private Transform _secondary;
		[SerializeField] private Transform _top;

		public void Listen(Action onClose)
		{
			_close.Listen(onClose);
			ListenClose(onClose);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_close.Unlisten();
		}

		public void AttachMain(IBackpack panel)
		{
			panel.Attach(_main);
		}

		public void AttachSecondary(IBackpack panel)
		{
			panel.Attach(_secondary);
		}

		public void AttachTop(HealthManager health)
		{
			health.Attach(_top);
			health.ShowHealthPanel(true);
		}
	}
}
