/*
 * Shows a low-health alert with the player's health as a whole percentage and offers a shortcut to
 * the backpack. The inventory button first closes the alert through the back signal. It then sets
 * the screen state to Backpack through an observable, fires the screen-state signal, logs a
 * "ui.open" analytics event and opens the backpack window with "InventoryInfoNEW".
 */
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Observer.Models;
using Survival.Models;
using Survival.Signals;
using Survival.Views.UIView;
using System.Collections.Generic;

namespace Survival.Windows
{
  public class HpAlertManager : AbstractWindowManager
  {
    private readonly UIHpAlertView _view;
    private readonly OnBack _onBack;
    private readonly PlayerStatus _status;
    private readonly Transitions _transitions;
    private readonly ScreenStateChange _screenState;
    private readonly AnalyticsManager _analytics;
    /// <summary>
    /// Every assignment to _state goes through this observable's SetValue, and reads come from its
    /// Value.
    /// </summary>
    private Observable<ScreenState> _observableScreenState = new Observable<ScreenState>("ScreenState", true);
    private ScreenState _state
    {
      get => _observableScreenState.Value;
      set => _observableScreenState.SetValue(value);
    }

    public HpAlertManager(UIHpAlertView view, OnBack onBack,
                          PlayerStatus status,
                          Transitions transitions,
                          ScreenStateChange screenState,
                          AnalyticsManager analytics) : base(view)
    {
      _view = view;
      _onBack = onBack;
      _status = status;
      _transitions = transitions;
      _screenState = screenState;
      _analytics = analytics;
    }

    public override void Listen()
    {
      _view.Listen(OnClose, OnInventory);
    }

    private void OnClose()
    {
      _onBack.Fire();
    }

    private void OnInventory()
    {
      // The alert closes before the backpack opens, so its back signal fires first.
      OnClose();
      _state = ScreenState.Backpack;
      _screenState.Fire(_state);
      _analytics.Event("ui.open", new Dictionary<string, object>() {{"name", "backpack.open"}});
      _transitions.Backpack.Fire("InventoryInfoNEW");
    }

    public override void Show()
    {
      // Health is turned into a whole percentage by truncation; for example, a normalized 0.237
      // gives 23.7 and is shown as 23. It is set before the base show, so the value is in place
      // when the alert appears.
      _view.SetHp((int)(_status.Health.Normalized()*100));
      base.Show();
    }

    public class Transitions
    {
      public readonly OpenSignal<BackpackManager, string> Backpack;

      public Transitions(WindowsController window)
      {
        // The backpack open signal is taken from the windows controller once, at construction.
        Backpack = window.Window<BackpackManager, string>();
      }
    }
  }
}
