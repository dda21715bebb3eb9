using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
	/// <summary>
	/// Renaming the player: the name box starts with the current name; accept hands over what was
	/// typed, close and cancel leave it.
	/// </summary>
	public class ChangeNamePopup : AbstractWindowPrefab
	{
		[SerializeField] private UISimpleButton _close;
		[SerializeField] private UISimpleButton _accept;
		[SerializeField] private UISimpleButton _cancel;
		[SerializeField] private InputField _name;

		public void Listen(Action onClose, Action<string> onAccept, Action onCancel, string currentName)
		{
			_name.text = currentName;
			_close.Listen(onClose);
			ListenClose(onClose);
			_accept.Listen(() => onAccept(_name.text));
			_cancel.Listen(onCancel);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_close.Unlisten();
			_accept.Unlisten();
			_cancel.Unlisten();
		}
	}
}
