/*
 * Alert window filled by Refresh; the single action passed to Listen serves both the close button
 * and the window's own close handling.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
	/// <summary>
	/// A plain alert: header, description and a close button.
	/// </summary>
	public class UIAlertPopup : AbstractWindowPrefab
	{
		[SerializeField] private UISimpleButton _close;
		[SerializeField] private Text _header;
		[SerializeField] private Text _description;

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

		public void Refresh(string header, string description)
		{
			_header.text = header;
			_description.text = description;
		}
	}
}
