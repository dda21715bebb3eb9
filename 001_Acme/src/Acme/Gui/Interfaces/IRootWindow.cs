namespace Acme.Gui.Interfaces
{
	/// <summary>
	/// Marks a full-screen window; the window under it is hidden until it closes.
	/// </summary>
	public interface IRootWindow
	{
	}
}
