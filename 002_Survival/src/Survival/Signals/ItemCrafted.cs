using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A crafted item went into the inventory.
	/// </summary>
	public class ItemCrafted : Signal<ItemCrafted>
	{
	}
}
