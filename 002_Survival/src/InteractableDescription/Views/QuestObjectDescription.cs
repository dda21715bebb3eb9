using Survival.Signals;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace InteractableDescription.Views
{
	/// <summary>
	/// Shows the description of a quest when its button is pressed.
	/// </summary>
	public class QuestObjectDescription : MonoBehaviour, IPointerDownHandler
	{
		[Inject] private TextMessageSignals _textMessage;

		private string _quest;

		public void SetName(string questUid)
		{
			_quest = questUid;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (!string.IsNullOrEmpty(_quest) && _textMessage != null)
				_textMessage.Show.Fire("Quest." + _quest, null);
		}
	}
}
