using Zenject;

namespace LoadLevelManager.Signals
{
	/// <summary>
	/// The level is about to be unloaded: listeners let go of it.
	/// </summary>
	public class UnloadLevel : Signal<UnloadLevel>
	{
	}
}
