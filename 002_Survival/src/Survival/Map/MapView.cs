using Acme.Gui.Abstractions;

namespace Survival.Map
{
	/// <summary>
	/// The map window; its locations are shown by the locations view.
	/// </summary>
	public class MapView : AbstractWindowPrefab
	{
	}
}
