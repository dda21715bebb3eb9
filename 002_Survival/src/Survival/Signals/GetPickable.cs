using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A pickable (game object instance id) was taken.
	/// </summary>
	public class GetPickable : Signal<int, GetPickable>
	{
	}
}
