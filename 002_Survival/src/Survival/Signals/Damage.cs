using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// The player takes damage from a source.
	/// </summary>
	public class Damage : Signal<string, int, Damage>
	{
	}
}
