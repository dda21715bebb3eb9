using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Starts the floating items around the raft anew.
	/// </summary>
	public class RenewSpawnFloatingItems : Signal<RenewSpawnFloatingItems>
	{
	}
}
