using InteractableInterface.StandartView;
using UnityEngine.EventSystems;

namespace InteractableDescription.Views
{
	/// <summary>
	/// Names a quest button in the interface tree after its quest; pressing it opens its description
	/// (the interface marker moves onto it).
	/// </summary>
	public class QuestObjectDescription : InteractableComponent, IPointerDownHandler
	{
		public void SetName(string questUid)
		{
			SetComponentUid(questUid);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			OnPointerClick(eventData);
		}
	}
}
