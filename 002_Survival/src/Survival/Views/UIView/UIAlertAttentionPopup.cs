using System;
using Acme.Gui.Abstractions;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
	/// <summary>
	/// Attention popup: a header, an attention line and a description, with a close button.
	/// </summary>
	public class UIAlertAttentionPopup : AbstractWindowPrefab
	{
		[SerializeField] private Button _close;
		[SerializeField] private Text _header;
		[SerializeField] private Text _attention;
		[SerializeField] private Text _description;

		public void Listen(Action onClose)
		{
			_close.onClick.AddListener(() => onClose());
			ListenClose(onClose);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_close.onClick.RemoveAllListeners();
		}

		public void Refresh(string header, string attention, string description)
		{
			_header.text = header;
			_attention.text = attention;
			_description.text = description;
		}
	}
}
