using System;
using Acme.Gui.Abstractions;
using Survival.Interfaces;
using Survival.Widgets.UI.Button;
using Survival.Windows.Panels;
using UnityEngine;

namespace Survival.Views.UIView
{
	/// <summary>
	/// The shop window: the offers panel in the main slot, the status bar on top (in the game scene)
	/// and a close button.
	/// </summary>
	public class UIBankView : AbstractWindowPrefab
	{
		[SerializeField] private UISimpleButton _close;
		[SerializeField] private Transform _main;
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

		public void AttachMain(IBank panel)
		{
			panel.Attach(_main);
		}

		public void DetachPanel(IBank panel)
		{
			panel.Detach();
		}

		public void AttachTop(HealthManager health)
		{
			health.Attach(_top);
			health.ShowHealthPanel(false);
		}
	}
}
