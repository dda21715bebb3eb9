namespace Acme.Gui.Signals
{
	/// <summary>
	/// Closes the window on top and returns to the one below it.
	/// </summary>
	public class OnBack : Zenject.Signal<OnBack>
	{
	}
}
