namespace InteractableDescription.Views
{
	/// <summary>
	/// The description of an item found in loot (a container row, a cooking result).
	/// </summary>
	public class ItemObjectFindDescription : ItemObjectDescription
	{
	}
}
