using Survival.Components;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// The player taps a station.
	/// </summary>
	public class OpenStation : Signal<UIStationComponent, OpenStation>
	{
	}
}
