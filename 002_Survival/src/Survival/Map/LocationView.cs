using System;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Map
{
	/// <summary>
	/// A location's pin on the map: a button that can be turned on or off.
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
			_button.onClick.AddListener(() => onButton());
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
			_button.interactable = state;
		}
	}
}
