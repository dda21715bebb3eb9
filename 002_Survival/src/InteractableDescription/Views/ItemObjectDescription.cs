using Survival.Signals;
using Things.Models;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace InteractableDescription.Views
{
	/// <summary>
	/// Shows the description of the item in this cell when it is pressed.
	/// </summary>
	public class ItemObjectDescription : MonoBehaviour, IPointerDownHandler
	{
		[Inject] private TextMessageSignals _textMessage;

		private Item _item;

		/// <summary>
		/// The item to describe; null clears it.
		/// </summary>
		public void SetItem(Item item)
		{
			_item = item;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (enabled && _item != null && _textMessage != null)
				_textMessage.Show.Fire(_item.Uid.Uid + ".Description", null);
		}
	}
}
