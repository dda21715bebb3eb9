using System.Collections.Generic;
using Markers;
using Markers.Models;
using Markers.Signals;

namespace DefaultNamespace.Markers
{
	/// <summary>
	/// Keeps the markers on show (ListenMarker adds, UnlistenMarker removes), which the HUD's marker
	/// view shows, and changes the sprite of a shown one.
	/// </summary>
	public class HudMarkerManager
	{
		private readonly List<Marker> _markers = new List<Marker>();

		public HudMarkerManager(ListenMarker listen, UnlistenMarker unlisten, UIHudMarkerView view)
		{
			view.Show(_markers);
			listen.Listen(marker => _markers.Add(marker));
			unlisten.Listen(marker => _markers.Remove(marker));
		}

		public IReadOnlyList<Marker> Markers => _markers;

		public void ChangeMarker(string markerUid, string spriteName)
		{
			Marker marker = _markers.Find(m => m.Uid == markerUid);
			if (marker != null) marker.NewRomb = spriteName;
		}
	}
}
