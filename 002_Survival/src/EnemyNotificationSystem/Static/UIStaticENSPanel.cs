/*
 * HUD panel for the nearest-enemy notice. Its visibility is its game object's active flag, it sets
 * the icon sprite from a string through UISupport, and it passes one button's clicks to a single
 * callback.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Other.UISupport;

namespace EnemyNotificationSystem.Static
{
	public class UIStaticENSPanel : AbstractPanel
	{
		[SerializeField]
		private Image _icon;
		[SerializeField]
		private UISimpleButton _button;

		/// <summary>
		/// This reads activeSelf, so the panel counts as active even while a parent object is
		/// inactive.
		/// </summary>
		public bool IsActive { get { return gameObject.activeSelf; } }

		public void Listen(Action onLookAt)
		{
			_button.Listen(onLookAt);
		}

		public void Unlisten()
		{
			_button.Unlisten();
		}

		public void SetIcon(string icon)
		{

			Other.UISupport.UISupport.SetSprite(_icon, icon);
		}

		public void Show(bool show)
		{
			gameObject.SetActive(show);
		}
	}
}
