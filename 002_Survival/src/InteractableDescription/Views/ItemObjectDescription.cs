using InteractableInterface.StandartView;
using Things.Models;

namespace InteractableDescription.Views
{
	/// <summary>
	/// Names an item cell in the interface tree after the item it holds (no uid when empty).
	/// </summary>
	public class ItemObjectDescription : InteractableComponent
	{
		public void SetItem(Item item)
		{
			SetComponentUid(item == null ? null : item.Uid.Uid);
		}
	}
}
