using UnityEngine;

namespace Survival.Widgets
{
	/// <summary>
	/// The frame that marks the selected backpack cell; the backpack panel draws it over its cells
	/// and moves it onto the cell the player picks.
	/// </summary>
	public class InteractableSelecterInventory : MonoBehaviour
	{
		public void Select(Transform cell)
		{
			transform.position = cell.position;
			gameObject.SetActive(true);
		}

		public void Deselect()
		{
			gameObject.SetActive(false);
		}
	}
}
