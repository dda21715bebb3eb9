using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIPanels
{
	/// <summary>
	/// The backpack's size: its level and cells out of the maximum, and the extend button with its
	/// price; at the full size only OK shows.
	/// </summary>
	public class UIBackpackInfoPanel : AbstractWindowPrefab
	{
		[SerializeField] private UISimpleButton _close;
		[SerializeField] private UISimpleButton _extend;
		[SerializeField] private UISimpleButton _cancel;
		[SerializeField] private UISimpleButton _ok;
		[SerializeField] private Text _level;
		[SerializeField] private Text _size;
		[SerializeField] private Text _cost;

		public void Listen(Action onClose, Action onExtend, Action onCancel, Action onOk)
		{
			_close.Listen(onClose);
			ListenClose(onClose);
			_extend.Listen(onExtend);
			_cancel.Listen(onCancel);
			_ok.Listen(onOk);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_close.Unlisten();
			_extend.Unlisten();
			_cancel.Unlisten();
			_ok.Unlisten();
		}

		public void InventoryFull(bool isFull)
		{
			_ok.gameObject.SetActive(isFull);
			_cancel.gameObject.SetActive(!isFull);
			_extend.gameObject.SetActive(!isFull);
		}

		public void SetText(string level, string size, int cost)
		{
			_level.text = level;
			_size.text = size;
			_cost.text = cost.ToString();
		}
	}
}
