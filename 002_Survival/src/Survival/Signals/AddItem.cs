using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Adds count units of an item (uid) to the player's inventory.
	/// </summary>
	public class AddItem : Signal<string, int, AddItem>
	{
	}
}
