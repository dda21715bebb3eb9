using Markers.Models;
using Zenject;

namespace Markers.Signals
{
	/// <summary>
	/// Removes a marker.
	/// </summary>
	public class UnlistenMarker : Signal<Marker, UnlistenMarker>
	{
	}
}
