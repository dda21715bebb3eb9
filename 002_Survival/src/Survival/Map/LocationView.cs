using System;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Map
{
	/// <summary>
	/// A location's pin on the map: a button that can be turned off (then a tap does nothing).
	/// </summary>
	public class LocationView : MonoBehaviour
	{
		[SerializeField] private Button _button;

		public void Attach(Transform parent)
		{
			transform.SetParent(parent, false);
			gameObject.SetActive(true);
		}

		public void Detach()
		{
			gameObject.SetActive(false);
		}

		public void Listen(Action onButton)
		{
			_button.onClick.AddListener(() =>
			{
				if (_button.enabled) onButton();
			});
		}

		public void Unlisten()
		{
			_button.onClick.RemoveAllListeners();
		}

		public Vector3 GetPosition()
		{
			return transform.position;
		}

		public void SetState(bool state)
		{
			_button.enabled = state;
		}
	}
}
