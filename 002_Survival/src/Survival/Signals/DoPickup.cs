using Survival.Components;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Picks up this pickable.
	/// </summary>
	public class DoPickup : Signal<PickableComponent, DoPickup>
	{
	}
}
