using Zenject;

namespace Survival.Components
{
	/// <summary>
	/// The player picked up a loot container.
	/// </summary>
	public class OnPickupDropContainer : Signal<DropContainerComponent, OnPickupDropContainer>
	{
	}
}
