/*
 * An info popup for the extendable backpack. Show compares the current cell count with the maximum
 * size from settings. It then marks the view as full or computes the next upgrade's size and cost,
 * and writes the level and size as "current/max" texts. The extend button asks the dublon signal
 * to subtract the cost, and on success InventoryNext fires and the popup closes.
 */
namespace Survival.Windows.Panels {

  using Acme.Gui.Abstractions;
  using Acme.Gui.Interfaces;
  using Acme.Gui.Signals;
  using Containers;
  using Drag;
  using Dublons.Signals;
  using Signals;
  using Views.UIPanels;
  using Zenject;

  public class BackpackInfoManager : AbstractWindowManager, IPopUp {
    private readonly UIBackpackInfoPanel _view;
    private readonly OnBack _onBack;
    private readonly ExtendableBackpackSettings _settings;
    private readonly IStorage _inventory;
    private readonly InventoryNext _inventoryNext;
    private readonly DublonSignals _dublonSignals;

    /// <summary>
    /// Filled only by RefreshNext, which Show skips when the backpack is full. In that case the
    /// previous _nextCost is shown, or 0 if none was computed.
    /// </summary>
    private int _nextSize;
    private int _nextCost;

    public BackpackInfoManager(
      UIBackpackInfoPanel view,
      OnBack onBack,
      ExtendableBackpackSettings settings,
      [Inject(Id = "backpack")] IStorage inventory,
      InventoryNext inventoryNext,
      DublonSignals dublonSignals
    ) : base(view) {
      _view = view;
      _onBack = onBack;
      _settings = settings;
      _inventory = inventory;
      _inventoryNext = inventoryNext;
      _dublonSignals = dublonSignals;
    }

    public override void Listen() {
      // Three of the four view callbacks close the popup, and only the second one requests an
      // extension.
      _view.Listen(OnClose, OnExtend, OnClose, OnClose);
    }

    public override void Show() {
      base.Show();
      
      string levelText;
      string sizeText;

      // If settings give a maximum size of 30 and a maximum level of 5, a backpack of 20 cells at
      // reported level 2 shows "2/5" and "20/30". A backpack of 30 or more cells shows "5/5" and
      // "30/30".
      if(_inventory.Cells.Length >= _settings.MaxSize("Backpack")) {
        _view.InventoryFull(true);
        levelText = _settings.Maxlevel("Backpack").ToString();
        sizeText = _settings.MaxSize("Backpack").ToString();
      } else {
        RefreshNext();
        _view.InventoryFull(false);
        levelText = _settings.CurrentLevel("Backpack", _inventory.Cells.Length).ToString();
        sizeText = _inventory.Cells.Length.ToString();
      }

      levelText = levelText + "/" + _settings.Maxlevel("Backpack");
      sizeText = sizeText + "/" + _settings.MaxSize("Backpack");
      
      _view.SetText(levelText, sizeText, _nextCost);
    }

    private void OnClose() {
      _onBack.Fire();
    }

    private void OnExtend() {
      // OnEnoughDublons is passed as the callback and null as the last argument. Whether and when
      // either runs is decided by the signal's handler.
      _dublonSignals.DublonSubtract.Fire(_nextCost, OnEnoughDublons, null);
    }

    private void OnEnoughDublons() {
      _inventoryNext.Fire();
      // The popup closes through OnBack right after the upgrade signal fires.
      OnClose();
    }

    private void RefreshNext() {
      _settings.Next("Backpack", _inventory.Cells.Length, out _nextSize, out _nextCost);
    }
  }
}
