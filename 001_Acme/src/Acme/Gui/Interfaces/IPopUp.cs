namespace Acme.Gui.Interfaces
{
	/// <summary>
	/// Marks a window that opens over the current one, which stays visible but stops listening.
	/// </summary>
	public interface IPopUp
	{
	}
}
