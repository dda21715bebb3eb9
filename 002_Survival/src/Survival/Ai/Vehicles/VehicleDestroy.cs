using Zenject;

namespace Survival.Ai.Vehicles
{
	/// <summary>
	/// Removes a vehicle (uid).
	/// </summary>
	public class VehicleDestroy : Signal<string, VehicleDestroy>
	{
	}
}
