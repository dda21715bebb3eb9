using Zenject;

namespace InteractableInterface.Signals
{
	/// <summary>
	/// Asks the interactable interface to rebuild its tree.
	/// </summary>
	public class UpdateInterfaceTree : Signal<UpdateInterfaceTree>
	{
	}
}
