using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;

namespace Acme.Gui.Signals
{
	/// <summary>
	/// Opens the window whose manager is TWindow (see WindowsController).
	/// </summary>
	public class OpenSignal<TWindow> where TWindow : AbstractWindowManager
	{
		private readonly WindowsController _windows;

		public OpenSignal(WindowsController windows)
		{
			_windows = windows;
		}

		public void Fire()
		{
			_windows.Open<TWindow>(null);
		}
	}
}
