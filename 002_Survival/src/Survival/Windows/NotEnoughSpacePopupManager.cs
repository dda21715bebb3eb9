/*
 * Drives the popup shown when the backpack has no room, offering a bigger backpack for dublons.
 * Open stores the caller's extend and decline callbacks. Show works out the next size and cost and
 * passes the cost to the view. The extend button asks the dublon signal to subtract that cost, and
 * only its success callback resizes the backpack and runs the extend callback. Every close route
 * runs the decline callback and then fires OnBack, so Open has to be called before the popup can
 * be closed.
 */
using System;
using Containers;
using Containers.Models;
using Survival.Signals;
using Survival.Views.UIView;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Zenject;
using Acme.Localization.Controllers;
using Acme.Gui.Signals;
using Dublons.Signals;
using Survival.Drag;
using UnityEngine.SceneManagement;

namespace Survival.Windows
{
    public class NotEnoughSpacePopupManager : AbstractWindowManager, IOpen<Action[]>, IPopUp
    {
        private readonly UINotEnoughSpacePopup _view;
        private readonly OnBack _onBack;
        private readonly LocalizationManager _localization;
        private readonly IStorage _inventory;
        private readonly ExtendableBackpackSettings _settings;
        private readonly InventoryNext _inventoryNext;
        private readonly DublonSignals _dublonSignals;

        /// <summary>
        /// Set by RefreshNext from the backpack settings; left unchanged when the backpack is
        /// already at its maximum size.
        /// </summary>
        private int _nextCost;
        private int _nextSize;

        private Action _onExtend;
        private Action _onNotExtend;

        public NotEnoughSpacePopupManager(
            UINotEnoughSpacePopup view,
            OnBack onBack,
            [Inject(Id = "backpack")] IStorage inventory,
            ExtendableBackpackSettings settings,
            InventoryNext inventoryNext,
            LocalizationManager localization,
            DublonSignals dublonSignals) :
            base(view)
        {
            _view = view;
            _onBack = onBack;
            _localization = localization;
            _inventory = inventory;
            _settings = settings;
            _inventoryNext = inventoryNext;
            _dublonSignals = dublonSignals;
        }

        public override void Listen()
        {
            // Three of the four view callbacks close the popup the same way; only one starts the
            // extension.
            _view.Listen(OnClose, OnClose, OnExtend, OnClose);
        }

        public override void Unlisten()
        {
            _view.Unlisten();
        }

        public override void Show()
        {
            RefreshNext(out var description);
            _view.Refresh(description, _nextCost);
            base.Show();
        }

        private void OnClose()
        {
            _onNotExtend();
            _onBack.Fire();
        }

        private void OnExtend()
        {
            _dublonSignals.DublonSubtract.Fire(_nextCost, OnEnoughDublons, null);
        }

        private void OnEnoughDublons()
        {
            // In build index 1 the storage is resized in place; in any other scene the resize is
            // requested through the InventoryNext signal instead.
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                ((Storage)_inventory).Resize(_nextSize);
            }
            else
            {
                _inventoryNext.Fire();
            }

            _onExtend();
            _onBack.Fire();
        }

        public void Open(Action[] values)
        {
            _onExtend = values[0];
            // One element, or a null second entry, gives a no-op decline callback, so OnClose can
            // call it without a null check; values needs at least one element.
            if (values.Length < 2 || values[1] == null)
            {
                _onNotExtend = () => { return; };
                return;
            }

            _onNotExtend = values[1];
        }
        
        private void RefreshNext(out string description)
        {
            // At or above the maximum no further step exists, so cost and size keep their previous
            // values and Show displays the old cost.
            if (_inventory.Cells.Length >= _settings.MaxSize("Backpack"))
            {
                _view.InventoryFull(true);
                description = _localization.Get("Popups.NotEnoughSpace.Description");
                return;
            }
                
            _view.InventoryFull(false);
            description = _localization.Get("Popups.NotEnoughSpaceEx.Description");
            description = string.Format(description, 5);
            _settings.Next("Backpack", _inventory.Cells.Length, out _nextSize, out _nextCost);
        }
    }
}
