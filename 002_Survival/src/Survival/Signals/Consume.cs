using Things.Models;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// The player ate or used an item.
	/// </summary>
	public class Consume : Signal<Item, Consume>
	{
	}
}
