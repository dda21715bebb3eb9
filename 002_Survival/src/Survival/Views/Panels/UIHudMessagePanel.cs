using System;
using System.Collections;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Survival.Signals;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Views.Panels
{
	/// <summary>
	/// The HUD's message line: the localized text of a short message (EventMessage) or of a hint
	/// (TextMessageSignals) while the HUD listens. A warning (Timer) hides after a few seconds, a
	/// started message when it finishes, a hint when it is hidden (its action then runs); the next
	/// message takes the line. The other kinds of EventMessage are no text.
	/// </summary>
	public class UIHudMessagePanel : AbstractPanel, IHud
	{
		private const float TimerSeconds = 3f;

		[SerializeField] private Text _text;

		[Inject] private LocalizationManager _localization;
		[Inject] private EventMessage _eventMessage;
		[Inject] private TextMessageSignals _textMessage;

		private string _key;
		private Action _onClose;

		public string Uid
		{
			get { return "Message"; }
		}

		public void Listen()
		{
			_eventMessage.Listen(OnEventMessage);
			_textMessage.Show.Listen(Show);
			_textMessage.Hide.Listen(Hide);
		}

		public override void Unlisten()
		{
			_eventMessage.Unlisten(OnEventMessage);
			_textMessage.Show.Unlisten(Show);
			_textMessage.Hide.Unlisten(Hide);
			Hide();
		}

		private void OnEventMessage(string key, EventMessageType type)
		{
			if (type == EventMessageType.Start || type == EventMessageType.Timer)
				Show(key, null);
			if (type == EventMessageType.Timer)
				StartCoroutine(HideLater());
			else if (type == EventMessageType.Finish && key == _key)
				Hide();
		}

		private void Show(string key, Action onClose)
		{
			Hide();
			_key = key;
			_onClose = onClose;
			_text.text = _localization.Get(key);
			_text.gameObject.SetActive(true);
		}

		private void Hide()
		{
			StopAllCoroutines();
			_key = null;
			_text.gameObject.SetActive(false);
			var onClose = _onClose;
			_onClose = null;
			if (onClose != null)
				onClose();
		}

		private IEnumerator HideLater()
		{
			yield return new WaitForSeconds(TimerSeconds);
			Hide();
		}
	}
}
