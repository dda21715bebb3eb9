/*
 * Quit confirmation without an ad banner or a save: closing hides the popup with no completion
 * callback, and confirming hides it and then asks the view to quit.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Controllers;
using Survival.Views;
using Survival.Views.UIView;

namespace Survival.Windows
{
  public class ExitFromGameManagerForMap : AbstractWindowManager, IPopUp
  {
    private readonly UIExitFromGameView _view;

    public ExitFromGameManagerForMap(UIExitFromGameView view) : base(view)
    {
      _view = view;
    }

    public override void Listen()
    {
      _view.Listen(OnClose, OnClose, OnBack);
    }

    private void OnClose()
    {
      Hide(null);
    }

    private void OnBack()
    {
      Hide(null);
      _view.QuitGame();
    }
  }
}
