using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Stops the building mode.
	/// </summary>
	public class ResetBuilding : Signal<ResetBuilding>
	{
	}
}
