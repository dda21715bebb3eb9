/*
 * The root backpack window. The constructor takes the panel with Uid "DragInventoryExtendable" out
 * of the injected list to serve as the permanent main inventory. Open shows it alongside a
 * secondary panel chosen by uid. Listen and Unlisten wire the view, the active panel, the
 * inventory and the low-status signal. OnClose reports the close according to the opened panel,
 * resets the screen state, fires the back transition and shows an interstitial.
 */
namespace Survival.Windows {

  using System;
  using Acme.Gui.Abstractions;
  using Acme.Gui.Controllers;
  using Acme.Gui.Interfaces;
  using Acme.Gui.Signals;
  using Statistics.Signals;
  using Signals;
  using System.Collections.Generic;
  using Views;
  using Drag;
  using System.Linq;
  using Panels;
  using UnityEngine;
  using Acme.Analytics;
  using Helpers;
  using Survival.Widgets;
  using Controllers;

  public class BackpackManager : AbstractWindowManager, IOpen<string>, IRootWindow {
    private readonly UIBackpackView _view;
    private readonly Transitions _transitions;
    private readonly List<IBackpack> _panels;
    private readonly ScreenStateChange _stateChange;
    private readonly AnalyticsManager _analitics;
    private readonly BackpackClose _backpackClose;
    private readonly StatisticsInc _statisticsInc;
    private readonly UIDragItem _dragItem;
    private readonly IBackpack _inventory;
    private readonly HealthManager _health;
    private readonly DragInventoryManagerExtendable _inventoryManager;
    private readonly LowStatusSignal _lowStatus;
    private readonly InterstitialController _interstitialController;
    /// <summary>
    /// Records whether ResetBlink is registered on the back signal, so it is added once while open
    /// and removed once on close.
    /// </summary>
    private bool _isBlinkResetAdded;

    /// <summary>
    /// Stays null until the first Open, which is why Listen and Unlisten check it.
    /// </summary>
    private IBackpack _active;
    private DateTime _openTime;
    private string _panel;

    public BackpackManager(
      UIBackpackView view,
      Transitions transitions,
      List<IBackpack> panels,
      ScreenStateChange stateChange,
      AnalyticsManager analitics,
      BackpackClose backpackClose,
      UIDragItem dragItem,
      StatisticsInc statisticsInc,
      DragInventoryManagerExtendable inventoryManager,
      LowStatusSignal lowStatus,
      InterstitialController interstitialController,
      HealthManager health
    ) : base(view) {
      _view = view;
      _transitions = transitions;
      _panels = panels;
      _stateChange = stateChange;
      _analitics = analitics;
      _backpackClose = backpackClose;
      _statisticsInc = statisticsInc;
      _inventoryManager = inventoryManager;
      _lowStatus = lowStatus;
      _interstitialController = interstitialController;
      _health = health;

      dragItem.gameObject.SetActive(true);
      // The inventory is removed from _panels after it is found, so later lookups cannot return it
      // as a secondary panel. Open("DragInventoryExtendable") would throw.
      _inventory = Find("DragInventoryExtendable");
      _panels.Remove(_inventory);
    }

    public void Open(string panel) {
      // The previous secondary panel is detached before a new one is attached. The main inventory
      // is re-attached on every Open.
      if(_active != null) {
        _active.Detach();
      }
      _panel = panel;
      _view.AttachMain(_inventory);
      _active = Find(panel);
      _view.AttachSecondary(_active);
    }

    private IBackpack Find(string search) {
      // Single throws InvalidOperationException when no panel, or more than one, has the given
      // Uid.
      return _panels.Single(x => x.Uid == search);
    }

    public override void Listen() {
      _view.AttachTop(_health);
      // Only InvalidProgramException is caught and logged, and any other exception propagates. A
      // failure partway skips the steps after it, such as subscribing to low status.
      try
      {
        // OnClose subtracts this time to report how long an info panel was open.
        _openTime = DateTime.Now;
        _view.Listen(OnClose);

        if (_active != null)
          _active.Listen();

        _lowStatus.Listen(OnLowStatus);
        _inventory.Listen();
      }
      catch (InvalidProgramException ex)
      {
        Debug.LogError("Error in [BackpackManager.Listen]");

        Debug.LogError(ex.Message);
      }
    }

    public override void Unlisten() {
      _view.Unlisten();
      if(_active != null) {
        _active.Unlisten();
      }

      _lowStatus.Unlisten(OnLowStatus);
      _inventory.Unlisten();
    }

    /// <summary>
    /// _isBlinkResetAdded records that the reset was added, so OnClose removes it only once.
    /// </summary>
    private void OnLowStatus(bool isLow, string statusUid) {
      // The first low-status signal while open registers ResetBlink on the back signal. Repeated
      // signals do not add it again.
      if (!_isBlinkResetAdded)
        _transitions.Back.Listen(_inventoryManager.ResetBlink);
      _isBlinkResetAdded = true;
    }

    public void OnClose() {

      // Info panels log a look event with the open duration. Drop containers only bump a statistic
      // and do not fire BackpackClose. The bonfire station resets item availability before
      // BackpackClose, and every other panel fires BackpackClose.
      switch (_panel)
      {
        case "InventoryInfoNEW":
        case "InventoryInfo":
          // Opening "InventoryInfo" produces the event "window.look.InventoryInfo", with the
          // seconds open rounded by TimeManager.RoundTime.
          _analitics.Event("window.look." + _panel, new Dictionary<string, object>()
          {
            {
              "Time",
              Other.TimeManager.RoundTime((DateTime.Now - _openTime).TotalSeconds)
            }
          });
          break;
        case "DropContainerClosed":
        case "DropContainer":
          _statisticsInc.Fire("dropcontainers.get");
          Debug.Log("fire dropcontainer get");
          break;
        case "StationBonfire":
          _inventoryManager.ResetAvailable();
          _backpackClose.Fire();
          break;
        default:
          _backpackClose.Fire();
          break;
      }

      _stateChange.Fire(ScreenState.None);
      _statisticsInc.Fire("interface.backpack.exit");
      // Back fires before ResetBlink is unregistered, so the blink reset still runs on this close.
      _transitions.Back.Fire();
      if (_isBlinkResetAdded)
      {
          _transitions.Back.Unlisten(_inventoryManager.ResetBlink);
          _isBlinkResetAdded = false;
      }

      // An interstitial is requested on every close, whichever panel was open.
      _interstitialController.Show();
    }

    /// <summary>
    /// Holds the back signal used for leaving the backpack and for registering the blink reset.
    /// </summary>
    public class Transitions {
      public readonly OnBack Back;

      public Transitions(WindowsController window, OnBack onBack) {
        Back = onBack;
      }
    }
  }
}
