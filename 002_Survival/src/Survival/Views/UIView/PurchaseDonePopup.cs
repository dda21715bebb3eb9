using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
	/// <summary>
	/// Thanks for a purchase: what was bought, the amount received, and an OK button.
	/// </summary>
	public class PurchaseDonePopup : AbstractWindowPrefab
	{
		[SerializeField] private UISimpleButton _ok;
		[SerializeField] private Text _name;
		[SerializeField] private Text _amount;

		public void Listen(Action onClose)
		{
			_ok.Listen(onClose);
			ListenClose(onClose);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_ok.Unlisten();
		}

		public void Refresh(string name, int amount)
		{
			_name.text = name;
			_amount.text = "+" + amount;
		}
	}
}
