using System;
using InteractableInterface.StandartView;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Survival.Widgets.UI.Button
{
	/// <summary>
	/// A button widget over a Unity Button on the same object. Listen sets the one action a tap runs
	/// (a later Listen replaces it), Unlisten clears it; ListenPress reports pressing and releasing.
	/// </summary>
	[RequireComponent(typeof(UnityEngine.UI.Button), typeof(InteractableComponent))]
	public class UISimpleButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		private Action _onClick;
		private Action<bool, PointerEventData> _onPress;
		private bool _subscribed;

		public void Listen(Action onClick)
		{
			Subscribe();
			_onClick = onClick;
		}

		public void Listen(Action<int> onClick, int value)
		{
			Subscribe();
			_onClick = () => onClick(value);
		}

		public void ListenPress(Action<bool, PointerEventData> onPress)
		{
			_onPress = onPress;
		}

		public void Unlisten()
		{
			_onClick = null;
			_onPress = null;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (_onPress != null)
				_onPress(true, eventData);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (_onPress != null)
				_onPress(false, eventData);
		}

		private void Subscribe()
		{
			if (_subscribed)
				return;
			GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
			_subscribed = true;
		}

		private void OnClick()
		{
			if (_onClick != null)
				_onClick();
		}
	}
}
