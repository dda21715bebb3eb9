using Zenject;

namespace Survival.Map
{
	/// <summary>
	/// Signals of the map scene.
	/// </summary>
	public static class MapSignals
	{
		/// <summary>
		/// The map zooms in on the player.
		/// </summary>
		public class ZoomIn : Signal<ZoomIn>
		{
		}

		/// <summary>
		/// A tap on the map that hit nothing.
		/// </summary>
		public class Misclick : Signal<Misclick>
		{
		}
	}
}
