using Acme.Gui.Interfaces;

namespace Survival.Interfaces
{
	/// <summary>
	/// A panel of the bank window, found by its Uid.
	/// </summary>
	public interface IBank : IPanel
	{
	}
}
