using Acme.Gui.Interfaces;

namespace Survival.Interfaces
{
	/// <summary>
	/// A panel of the crafting window, found by its Uid.
	/// </summary>
	public interface ICrafting : IPanel
	{
	}
}
