using Acme.Gui.Interfaces;

namespace Survival.Controllers
{
	/// <summary>
	/// A panel of the backpack window, found by its Uid.
	/// </summary>
	public interface IBackpack : IPanel
	{
	}
}
