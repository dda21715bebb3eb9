using Things.Models;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Reports that count units of an item went into the inventory.
	/// </summary>
	public class AddItemMessage : Signal<ThingType, int, AddItemMessage>
	{
	}
}
