using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// The player went into (true) or out of the water.
	/// </summary>
	public class Swimming : Signal<bool, Swimming>
	{
	}
}
