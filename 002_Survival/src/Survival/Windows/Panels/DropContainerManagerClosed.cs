/*
 * Panel controller with Uid "DropContainerClosed" for a storage that must be broken open. On
 * Attach it lists the container's ingredients with counts: red where the player's inventory lacks
 * enough, white where it has enough. Pressing break records a statistic and shows a rewarded
 * video. Only a completed video turns the container into an open storage and moves the player to
 * the "DropContainer" panel, which then shows the same Current container's loot.
 */
using Acme.Localization.Controllers;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Containers.Controllers;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Signals;
using Survival.Views.UIPanels;
using Survival.Widgets;
using Advertising.Enums;
using Statistics.Signals;
using UnityEngine;
using DefaultNamespace;

namespace Survival.Windows.Panels
{
    public class DropContainerManagerClosed : IBackpack, IPanel
    {
        /// <summary>
        /// Holds the back signal and an opener for the backpack window, which is used to jump to
        /// the open panel after breaking.
        /// </summary>
        public class Transitions
        {
            public readonly OnBack Back;
            public readonly OpenSignal<BackpackManager, string> Backpack;


            public Transitions(Acme.Gui.Controllers.WindowsController windows, OnBack onBack)
            {
                Back = onBack;
                Backpack = windows.Window<BackpackManager, string>();
            }
        }

        private readonly UIDropContainerClosedPanel _view;
        private readonly Survival.Controllers.DropContainerManager _containerManager;
        private readonly LocalizationManager _localization;
        private readonly StatisticsInc _statisticsInc;
        private readonly Transitions _transitions;
        private readonly ScreenStateChange _stateChange;
        private readonly InterstitialController _interstitialController;
        private readonly AddItem _addItem;
        private readonly AnalyticsManager _analytics;
        private readonly StackContainer _inventory;
        private readonly DragInventoryManagerExtendable _inventoryManager;
        private readonly AdvertiseShow _advertise;

        private Survival.Controllers.DropContainerManager.Container _current;
        private bool _isEnoughToBreak;
        private bool _isAdvEnable;


        public DropContainerManagerClosed(UIDropContainerClosedPanel view,  
            Survival.Controllers.DropContainerManager containerManager, LocalizationManager localization, StatisticsInc statisticsInc,
            Transitions transitions, ScreenStateChange stateChange, InterstitialController interstitialController,
            StackContainer inventory, DragInventoryManagerExtendable inventoryManager, AdvertiseShow advertise, 
            AddItem addItem, AnalyticsManager analytics)
        {
            _view = view;
            _containerManager = containerManager;
            _localization = localization;
            _statisticsInc = statisticsInc;
            _transitions = transitions;
            _stateChange = stateChange;
            _interstitialController = interstitialController;
            _addItem = addItem;
            _analytics = analytics;
            _inventory = inventory;
            _inventoryManager = inventoryManager;
            _advertise = advertise;
        }

        public string Uid => "DropContainerClosed";
        
        public void Attach(Transform parent)
        {
            _view.Attach(parent);
            // Reads the Current container set by OpenContainer; ItemsToBreak is the list shown and
            // checked.
            _current = _containerManager.Current;
            _view.Set(_current.ItemsToBreak);
            _isEnoughToBreak = true;
            
            for (var i = 0; i < _current.ItemsToBreak.Cells.Length; i++)
            {
                var cell = _current.ItemsToBreak.Cells[i];
                var itemName = _localization.Get(cell.Thing.Uid + ".Name");

                // Red is the default, kept when the item is absent or short.
                var color = Color.red;

                if (_inventory.Contains(cell.Thing.Uid))
                {
                    // Compares only against the first inventory cell holding this thing. Needing 3
                    // wood when that cell holds 2 gives red; 3 or more gives white.
                    var inventoryCell = _inventory.Storage.Cells.First(c => c.Thing == cell.Thing);
                    if (inventoryCell.Quantity >= cell.Quantity)
                    {
                        color = Color.white;
                    }
                    else
                    {
                        _isEnoughToBreak = false;
                    }
                }
                else
                {
                    _isEnoughToBreak = false;
                }
            
                _view.Refresh(i, Other.UISupport.UISupport.GetSprite(cell.Thing.Icon), cell.Quantity, itemName, color);
            }
        }
        
        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            var header = _localization.Get("Enemy." + _current.Name);
            _view.Listen(header, Other.UISupport.UISupport.GetSprite(_current.Icon), OnBreak);
        }

        public void Unlisten()
        {
            _view.Unlisten();
        }

        private void AdvSwitch(bool isAdvEnable)
        {
            _isAdvEnable = isAdvEnable;
        }

        private void OnBreak()
        {
            // Counted per container uid each time break is pressed, before and regardless of the
            // video's outcome.
            _statisticsInc.Fire("player.break." + _current.Uid);
            ShowVideo();
        }

        private void TakeResources()
        {
            foreach (var cell in _current.ItemsToBreak.Cells)
            {
                if (cell == null || cell.Thing == null) continue;

                _inventory.Remove(cell.Thing.Uid, cell.Quantity);
            }
        }

        private void ShowVideo()
        {
            _advertise.ShowVideo("crack", OnCompleteVideoCell);
        }

        /// <summary>
        /// A failed or skipped video only goes back, leaving the container closed so the player can
        /// try again.
        /// </summary>
        private void OnCompleteVideoCell(Result advertiseResult)
        {
            if (advertiseResult != Result.Ok)
            {
                _transitions.Back.Fire();
                return;
            }

            // Break leaves Current pointing at the same container, so the "DropContainer" panel
            // opened next shows its ItemsToDrop.
            _containerManager.Break(_current);
            _transitions.Back.Fire();
            _transitions.Backpack.Fire("DropContainer");
        }
    }
}
