using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
	/// <summary>
	/// A question: header, description, and the yes and no buttons (no is also the close hook).
	/// </summary>
	public class YesNoPopup : AbstractWindowPrefab
	{
		[SerializeField] private UISimpleButton _yes;
		[SerializeField] private UISimpleButton _no;
		[SerializeField] private Text _header;
		[SerializeField] private Text _description;

		public void Listen(Action onYes, Action onNo)
		{
			_yes.Listen(onYes);
			_no.Listen(onNo);
			ListenClose(onNo);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_yes.Unlisten();
			_no.Unlisten();
		}

		public void Refresh(string header, string description)
		{
			_header.text = header;
			_description.text = description;
		}
	}
}
