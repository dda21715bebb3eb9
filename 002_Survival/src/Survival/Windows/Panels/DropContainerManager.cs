/*
 * Panel controller with Uid "DropContainer" for loot the player can take: enemy drops, open
 * storages and broken closed storages. On Attach it takes the controller's Current container,
 * fills the view from ItemsToDrop and decides on the video offer. The take-all button adds every
 * item to the player, closes the window and unregisters the container. A completed reward video
 * puts each cell's contents again, marks the container doubled and redraws.
 */
using Acme.Localization.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Containers.Controllers;
using Containers.Models;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Models;
using Survival.Signals;
using Survival.Views.UIPanels;
using Survival.Widgets;
using Advertising.Enums;
using Statistics.Signals;
using UnityEngine;
using Zenject;
using DefaultNamespace;

namespace Survival.Windows.Panels
{
    public class DropContainerManager : IBackpack, IPanel
    {
        public class Transitions
        {
            public readonly OnBack Back;
            
            
            public Transitions(Acme.Gui.Controllers.WindowsController window,OnBack onBack)
            {
                Back = onBack;
            }
        }

        private readonly UIDropContainerPanel _view;
        private readonly Survival.Controllers.DropContainerManager _containerManager;
        private readonly RemoveDropContainer _removeDropContainer;
        private readonly LocalizationManager _localization;
        private readonly Transitions _transitions;
        private readonly AddItem _addItem;
        private readonly StatisticsInc _statisticsInc;
        private readonly ScreenStateChange _stateChange;
        private readonly AdvertiseShow _advertise;

        private Survival.Controllers.DropContainerManager.Container _current;
        
        private bool _isWindowOpened;
        
        public DropContainerManager(UIDropContainerPanel view, 
            Survival.Controllers.DropContainerManager containerManager, LocalizationManager localization, 
            AddItem addItem, StatisticsInc statisticsInc, ScreenStateChange stateChange,
            RemoveDropContainer removeDropContainer, AdvertiseShow advertise, Transitions transitions)
        {
            _view = view;
            _containerManager = containerManager;
            _localization = localization;
            _addItem = addItem;
            _statisticsInc = statisticsInc;
            _transitions = transitions;
            _stateChange = stateChange;
            _removeDropContainer = removeDropContainer;
            _advertise = advertise;

        }

        public string Uid => "DropContainer";
        
        /// <summary>
        /// Current must already be set by the controller's OpenContainer, which opens this window.
        /// </summary>
        public void Attach(Transform parent)
        {
            _view.Attach(parent);
            _current = _containerManager.Current;
            _view.Set(_current.ItemsToDrop);
            // Enemy drops never get the video offer, and a container already doubled does not get
            // it again, even when reopened.
            _view.ShowVideoButton(_current.Type != Survival.Controllers.DropContainerManager.Container.ContainerType.Enemy && !_current.IsDoubled);
            Refresh();
            
            _isWindowOpened = true;
        }

        private void Refresh()
        {
            for (var i = 0; i < _current.ItemsToDrop.Cells.Length; i++)
            {
                var cell = _current.ItemsToDrop.Cells[i];
                // Item names come from the localization key "<thing uid>.Name". Every count is
                // drawn white, since nothing here is checked against the inventory.
                var name = _localization.Get(cell.Thing.Uid + ".Name");
                _view.Refresh(i, Other.UISupport.UISupport.GetSprite(cell.Thing.Icon), cell.Quantity, name, Color.white);
            }
        }
        
        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            // Headers use the localization key "Enemy." plus the model name, for every kind of
            // container.
            var header = _localization.Get("Enemy." + _current.Name);
            // Take-all is bound with coefficient 1, so each cell's quantity is added unchanged.
            _view.Listen(header, Other.UISupport.UISupport.GetSprite(_current.Icon), () => OnTakeAll(1), OnDouble);
        }

        public void Unlisten()
        {
            _view.Unlisten();
        }

        private void OnTakeAll(int coef)
        {
            foreach (var cell in _current.ItemsToDrop.Cells)
            {
                // Skips empty cells. Each filled cell fires one AddItem with its item uid and
                // quantity times coef; for example, 4 arrows at coef 1 adds 4.
                if (cell == null || cell.Thing == null) continue;
                _addItem.Fire(cell.Thing.Uid.Uid, cell.Quantity * coef);
            }
            CloseWindow();
        }

        private void OnDouble()
        {

            _advertise.ShowVideo("container", OnCompleteVideo);
        }

        private void OnCompleteVideo(Advertising.Enums.Result result)
        {
            if (result == Result.Ok)
            {
                // Hides the offer first, so it cannot be taken twice for the same video.
                _view.ShowVideoButton(false);

                foreach (var cell in _current.ItemsToDrop.Cells)
                {
                    if (cell == null || cell.Thing == null) continue;

                    // Calls Put with the cell's own thing and current quantity. IsDoubled then
                    // keeps the button off for this container.
                    cell.Put(cell.Thing, cell.Quantity);
                }

                _current.IsDoubled = true;
                Refresh();
            }
        }
        
        /// <summary>
        /// The container is unregistered last, after the signals and the back transition, so
        /// _current still holds it while the statistics keys are built. For an Enemy, the whole
        /// object is destroyed.
        /// </summary>
        private void CloseWindow()
        {
            _isWindowOpened = false;
            _removeDropContainer.Fire();
            _statisticsInc.Fire("interface.backpack.exit");
            _statisticsInc.Fire("player.loot." + _current.Uid);
            _transitions.Back.Fire();
            _stateChange.Fire(ScreenState.None);
            _containerManager.Destroy(_current);
        }
    }
}
