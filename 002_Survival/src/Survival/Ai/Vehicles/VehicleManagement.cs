using Zenject;

namespace Survival.Ai.Vehicles
{
	/// <summary>
	/// Changes how a vehicle (uid) sails on: its speed and whether it lets its passengers off.
	/// </summary>
	public class VehicleManagement : Signal<string, VehiclesSpawingManager.VehicleChanges, VehicleManagement>
	{
	}
}
