using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views.UIView
{
	/// <summary>
	/// The "what's new" window: the announcement and a close button.
	/// </summary>
	public class UIUpdatesAnnounceView : AbstractWindowPrefab
	{
		[SerializeField] private UISimpleButton _close;

		public override void Unlisten()
		{
			base.Unlisten();
			_close.Unlisten();
		}

		public void Listen(Action onClose)
		{
			ListenClose(onClose);
			_close.Listen(onClose);
		}
	}
}
