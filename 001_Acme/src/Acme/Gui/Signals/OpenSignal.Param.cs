using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;

namespace Acme.Gui.Signals
{
	/// <summary>
	/// Opens the window whose manager is TWindow, handing it the value before it shows.
	/// </summary>
	public class OpenSignal<TWindow, TParam> where TWindow : AbstractWindowManager, IOpen<TParam>
	{
		private readonly WindowsController _windows;

		public OpenSignal(WindowsController windows)
		{
			_windows = windows;
		}

		public void Fire(TParam value)
		{
			_windows.Open<TWindow>(window => window.Open(value));
		}
	}
}
