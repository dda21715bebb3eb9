using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Grows the backpack one step.
	/// </summary>
	public class InventoryNext : Signal<InventoryNext>
	{
	}
}
