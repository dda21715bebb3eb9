using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Gives the player experience points.
	/// </summary>
	public class AddExpirience : Signal<int, AddExpirience>
	{
	}
}
