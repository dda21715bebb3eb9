using Zenject;

namespace Survival.Ai.Vehicles
{
	/// <summary>
	/// Stops a vehicle (uid) for the given seconds.
	/// </summary>
	public class VehiclePause : Signal<string, float, VehiclePause>
	{
	}
}
