using System;

namespace Acme.Gui.Abstractions
{
	/// <summary>
	/// Controller of one window. WindowsController drives it: Open (IOpen) first, then Show, which
	/// shows the view and makes the manager listen; Hide stops listening and hides the view.
	/// </summary>
	public abstract class AbstractWindowManager
	{
		private readonly AbstractWindowPrefab _view;

		protected AbstractWindowManager(AbstractWindowPrefab view)
		{
			_view = view;
		}

		internal AbstractWindowPrefab View
		{
			get { return _view; }
		}

		public abstract void Listen();

		public virtual void Unlisten()
		{
			_view.Unlisten();
		}

		public virtual void Show()
		{
			_view.Show(Listen);
		}

		public virtual void Hide(Action onComplete)
		{
			Unlisten();
			// A view may call back when it is hidden, so a window hidden without one gets a callback that does nothing.
			_view.Hide(onComplete ?? delegate { });
		}
	}
}
