/*
 * Offers the player the contents of a dropped container, doubled if they watch a rewarded video.
 * Open stores the container and fills the view with its items to drop. The video button requests
 * the "container" ad, and OnComplete reacts to the result, while the close button grants the
 * normal amounts. Both paths end in CloseWindow, which records statistics, shows an interstitial,
 * goes back, resets the screen state and destroys the container. Open must therefore have been
 * called before either button is used.
 */
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Advertising.Enums;
using Containers.Models;
using DefaultNamespace;
using Other.UISupport;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Signals;
using Survival.Views.PrimitiveView.Models;
using Survival.Views.UIView;

namespace Survival.Windows
{
  public class DoubleRewardManager : AbstractWindowManager, IOpen<DropContainerManager.Container>
  {
    private readonly UIDoubleRewardView _view;
    private readonly StatisticsInc _statisticsInc;
    private readonly InterstitialController _interstitialController;
    private readonly Transitions _transitions;
    private readonly ScreenStateChange _stateChange;
    private readonly AnalyticsManager _analytics;
    private readonly DropContainerManager _containerManager;
    private readonly AdvertiseShow _advertise;
    private readonly AddItem _addItem;
    private readonly TestAdvSwitch _advSwitch;
    private DropContainerManager.Container _container;
    
    public DoubleRewardManager(UIDoubleRewardView view, InterstitialController interstitialController, Transitions transitions,
                               ScreenStateChange stateChange, DropContainerManager containerManager,
                               AddItem addItem, AnalyticsManager analytics,
                               AdvertiseShow advertise,
                               StatisticsInc statisticsInc)
        : base(view)
    {
      _view = view;
      _statisticsInc = statisticsInc;
      _interstitialController = interstitialController;
      _transitions = transitions;
      _stateChange = stateChange;
      _analytics = analytics;
      _containerManager = containerManager;
      _advertise = advertise;
      _addItem = addItem;
    }

    public override void Listen()
    {
      _view.Listen(OnVideo, OnClose);
    }

    public void Open(DropContainerManager.Container container)
    {
      _container = container;
      _view.SetInventory(_container.ItemsToDrop);
      _view.Refresh();
    }

    private void OnVideo()
    {
      // OnComplete receives the ad result when the video ends.
      _advertise.ShowVideo("container", OnComplete);
    }

    private void OnComplete(Result advertiseResult) {
        // On success each item is granted twice, so a cell holding 5 of an item grants 10.
        if (advertiseResult == Result.Success)
        {
            foreach (var cell in _container.ItemsToDrop.Cells) 
                if (cell != null && cell.Thing != null) 
                    _addItem.Fire(cell.Thing.Uid.Uid, 2 * cell.Quantity);
            
            CloseWindow();
            // The container's name is still read through the field after CloseWindow has asked the
            // manager to destroy it.
            var eventMessage = new Dictionary<string, object>() 
                { { "name", _container.Name } };
            _analytics.Event("dropContainer.boost", eventMessage);
        }

        // Without internet the normal amounts are granted through OnClose; any other unsuccessful
        // result leaves the window open with nothing granted.
        if (advertiseResult == Result.NoInternet)
        {
            OnClose();
        }
    }

    private void OnClose()
    {
      // Empty cells and cells without a thing are skipped.
      foreach (var cell in _container.ItemsToDrop.Cells) 
          if (cell != null && cell.Thing != null) 
              _addItem.Fire(cell.Thing.Uid.Uid, cell.Quantity);
      
      CloseWindow();
    }
    
    private void CloseWindow() {
        _statisticsInc.Fire("interface.backpack.exit");
        // The loot statistic key is built from the container's Uid.
        _statisticsInc.Fire($"player.loot.{_container.Uid}");
        _interstitialController.Show();
        _transitions.Back.Fire();
        _stateChange.Fire(ScreenState.None);
        // The container is destroyed last, after the statistics have used its Uid.
        _containerManager.Destroy(_container);
    }

    /// <summary>
    /// Holds the back signal the manager fires when the window closes.
    /// </summary>
    public class Transitions
    {
      public readonly OnBack Back;

      public Transitions(WindowsController window, OnBack onBack)
      {
        Back = onBack;
      }
    }
  }
}
