/*
 * Runs the quit-game confirmation popup. Show displays the QuitGame ad banner. Both close
 * callbacks hide the banner and fire back, and the confirm callback saves the player through
 * PlayerManager before asking the view to quit.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using DefaultNamespace;
using Survival.Controllers;
using Survival.Views;
using Survival.Views.UIView;

namespace Survival.Windows
{
  public class ExitFromGameManager : AbstractWindowManager, IPopUp
  {
    private readonly UIExitFromGameView _view;
    private readonly PlayerManager _playerManager;
    private readonly OnBack _onBack;
    private readonly AdvertiseShow _advertise;

    public ExitFromGameManager(UIExitFromGameView view, PlayerManager playerManager, OnBack onBack, AdvertiseShow advertise) : base(view)
    {
      _view = view;
      _playerManager = playerManager;
      _onBack = onBack;
      _advertise = advertise;
    }

    public override void Listen()
    {
      _view.Listen(OnClose, OnClose, OnBack);
    }

    public override void Show()
    {
        base.Show();
        _advertise.ShowBanner(BannerPlace.QuitGame);
    }

    private void OnClose()
    {
      // The banner shown in Show is hidden before going back, so it does not stay over the next
      // screen.
      _advertise.HideBanner();
      _onBack.Fire();
    }

    private void OnBack()
    {
      // The player is saved before the view quits, so progress is written first.
      _playerManager.Save();
      _view.QuitGame();
    }
  }
}
