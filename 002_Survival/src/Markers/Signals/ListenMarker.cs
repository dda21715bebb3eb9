using Markers.Models;
using Zenject;

namespace Markers.Signals
{
	/// <summary>
	/// Shows a marker on the HUD and the map.
	/// </summary>
	public class ListenMarker : Signal<Marker, ListenMarker>
	{
	}
}
