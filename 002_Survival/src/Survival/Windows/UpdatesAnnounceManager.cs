using Acme.Gui.Abstractions;
using Acme.Gui.Signals;
using Survival.Views.UIView;

namespace Survival.Windows
{
	/// <summary>
	/// Opens the announcement of a game update; closing it goes back to where the player was.
	/// </summary>
	public class UpdatesAnnounceManager : AbstractWindowManager
	{
		private readonly UIUpdatesAnnounceView _view;
		private readonly OnBack _onBack;

		public UpdatesAnnounceManager(UIUpdatesAnnounceView view, OnBack onBack) : base(view)
		{
			_view = view;
			_onBack = onBack;
		}

		public override void Listen()
		{
			_view.Listen(_onBack.Fire);
		}
	}
}
