using Zenject;

namespace Survival.Ai.Vehicles
{
	/// <summary>
	/// A vehicle (uid) reached a waypoint (index).
	/// </summary>
	public class VehicleArrivedToPoint : Signal<string, int, VehicleArrivedToPoint>
	{
	}
}
