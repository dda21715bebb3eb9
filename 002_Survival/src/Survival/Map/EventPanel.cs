/*
 * Fills the map's event card from an event's data and the map events manager, and passes button
 * taps on to the callbacks given to Listen. Listen never removes old listeners, so calling it
 * twice without Unlisten makes each tap run both sets of callbacks.
 */
using System;
using Survival.MapEvents;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Map
{
	/// <summary>
	/// The map's event card: name, description, price and reward count, the player's coins, and the
	/// buttons. A new event offers Start; a running one offers Speed up until its time is up, then
	/// Get reward.
	/// </summary>
	public class EventPanel : MonoBehaviour
	{
		[SerializeField] private Text _name;
		[SerializeField] private Text _description;
		[SerializeField] private Text _price;
		/// <summary>
		/// The player's coin count, written only by SetDublon; SetEvent leaves it as it is.
		/// </summary>
		[SerializeField] private Text _dublon;
		[SerializeField] private Button _start;
		[SerializeField] private Button _getReward;
		[SerializeField] private Button _speedUp;
		[SerializeField] private Button _close;

		[Inject] private MapEventsManager _events;

		public void Attach(Transform parent)
		{
			transform.SetParent(parent, false);
			gameObject.SetActive(true);
		}

		public void Detach()
		{
			gameObject.SetActive(false);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void Listen(Action onStart, Action onGetReward, Action onSpeedUp, Action onClose)
		{
			_start.onClick.AddListener(() => onStart());
			_getReward.onClick.AddListener(() => onGetReward());
			_speedUp.onClick.AddListener(() => onSpeedUp());
			_close.onClick.AddListener(() => onClose());
		}

		public void Unlisten()
		{
			_start.onClick.RemoveAllListeners();
			_getReward.onClick.RemoveAllListeners();
			_speedUp.onClick.RemoveAllListeners();
			_close.onClick.RemoveAllListeners();
		}

		public void SetEvent(string name, string description, EventData data, bool canStart)
		{
			// Shows the card itself, so one hidden with Hide or Detach comes back on a new event.
			gameObject.SetActive(true);
			_name.text = name;
			_description.text = description;
			_price.text = data.DublonPrice.ToString();
			// True only when this event is the running one and its saved end time has passed.
			bool finished = _events.IsEventFinished(data.Uid);
			_start.gameObject.SetActive(canStart);
			// With canStart false and the time not up, only Speed up shows.
			_speedUp.gameObject.SetActive(!canStart && !finished);
			_getReward.gameObject.SetActive(finished);
		}

		public void SetDublon(int dublon)
		{
			_dublon.text = dublon.ToString();
		}
	}
}
