using InteractableInterface.StandartView;
using UnityEngine;

namespace InteractableInterface.View
{
	/// <summary>
	/// The marker of the interface tree: it sits on the interactable element tapped last.
	/// </summary>
	public class InteractableView : MonoBehaviour
	{
		public void Select(InteractableComponent component)
		{
			transform.position = component.transform.position;
			gameObject.SetActive(true);
		}
	}
}
