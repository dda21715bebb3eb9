using InteractableInterface.View;
using UnityEngine;
using UnityEngine.EventSystems;

namespace InteractableInterface.StandartView
{
	/// <summary>
	/// An element of the interface tree, known by its uid (an item, a cell index, a button). A tap on
	/// it moves the interface marker onto it.
	/// </summary>
	public class InteractableComponent : MonoBehaviour, IPointerClickHandler
	{
		private string _uid;

		public string Uid
		{
			get { return string.IsNullOrEmpty(_uid) ? gameObject.name : _uid; }
		}

		public void SetComponentUid(string uid)
		{
			_uid = uid;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			var view = FindObjectOfType<InteractableView>();
			if (view != null)
				view.Select(this);
		}
	}
}
