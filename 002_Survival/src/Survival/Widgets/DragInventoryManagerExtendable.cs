/*
 * Runs the expandable backpack panel: it connects the backpack storage to
 * UIInventoryPanelExtendable and the shared SelectionManager. It highlights food cells that answer
 * a low Hunger or Thirst status and sells extra cells for dublons. Listen and Unlisten bracket the
 * panel's active time. The constructor also subscribes to InventoryNext and UnloadLevel for the
 * manager's lifetime, and OnUnloadLevel drops both subscriptions. _nextSize and _nextCost cache
 * the next upgrade step from ExtendableBackpackSettings under the "Backpack" uid. RefreshNext
 * refills them, and each resize grows the storage through ContainersFactory.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Signals;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Containers;
using Containers.Controllers;
using Survival.Controllers;
using Things.Models;
using Things.Enums;
using Zenject;
using UnityEngine;
using Survival.Signals;
using Survival.Windows;
using Survival.Drag;
using Quests;
using LoadLevelManager.Signals;
using Dublons.Signals;
using Survival;

namespace Survival.Widgets {
    public class DragInventoryManagerExtendable : IBackpack, IPanel {
        public class Transitions {
            public readonly OpenSignal<AlertPopupManager, string> Alert;
            public readonly OpenSignal<YesNoPopupManager, KeyValuePair<string, Action[]>> Next;
            public readonly OpenSignal<NotEnoughSpacePopupManager, Action[]> NotEnoughSpace;

            public Transitions(WindowsController window) {
                Alert = window.Window<AlertPopupManager, string>();
                Next = window.Window<YesNoPopupManager, KeyValuePair<string, Action[]>>();
	            NotEnoughSpace = window.Window<NotEnoughSpacePopupManager, Action[]>();
            }
        }

        private readonly UIInventoryPanelExtendable _view;
        private readonly IStorage _inventory;
        private readonly SelectionManager _selection;
        private readonly UIDragItem _dragItem;
        private readonly LowStatusSignal _lowStatus;
        private readonly Consume _onConsume;
        private readonly ExtendableBackpackSettings _settings;
        private readonly ContainersFactory _containersFactory;
        private readonly Transitions _transitions;
        private readonly InventoryNext _inventoryNext;
        private readonly UnloadLevel _unloadLevel;
        private readonly DublonSignals _dublonSignals;
	    private readonly TutorialManager _tutorialManager;
        private string _statusUid;
        private int _nextSize;
        private int _nextCost;

        /// <summary>
        /// The storage is the instance bound with the id "backpack". The view gets it at once,
        /// before any Listen.
        /// </summary>
        public DragInventoryManagerExtendable(UIInventoryPanelExtendable view, [Inject(Id = "backpack")]IStorage inventory, SelectionManager selection,
                                      UIDragItem dragItem, LowStatusSignal lowStatus, Consume onConsume, ContainersFactory containersFactory,
                                      Transitions transitions, InventoryNext inventoryNext, UnloadLevel unloadLevel, DublonSignals dublonSignals,
                                      TutorialManager tutorialManager, ExtendableBackpackSettings setting) {
            _view = view;
            _inventory = inventory;
            _selection = selection;
            _dragItem = dragItem;
            _lowStatus = lowStatus;
            _onConsume = onConsume;
            _settings = setting;
            _containersFactory = containersFactory;
            _transitions = transitions;
            _inventoryNext = inventoryNext;
            _unloadLevel = unloadLevel;
            _dublonSignals = dublonSignals;
	        _tutorialManager = tutorialManager;

            _view.SetInventory(_inventory);
            _statusUid = string.Empty;

            // These stay subscribed while the panel is detached or not listening, until the level
            // unloads.
            _inventoryNext.Listen(OnInventoryNext);
            _unloadLevel.Listen(OnUnloadLevel);
        }

        public string Uid {
            get { return "DragInventoryExtendable"; }
        }

        public void Attach(Transform parent) {
            _view.Attach(parent);
            _view.Refresh(_nextCost, _inventory);
        }

        private void OnUnloadLevel() {
            _inventoryNext.Unlisten(OnInventoryNext);
            _unloadLevel.Unlisten(OnUnloadLevel);
        }

        /// <summary>
        /// Returns at once when no status is active. Otherwise it clears the blink on every cell
        /// and forgets the status.
        /// </summary>
        public void ResetBlink() {
            if (_statusUid == string.Empty) return;

            for (int i = 0; i < _inventory.Cells.Length; i++) {
                _view.SetBlink(false, i);
            }
            _statusUid = string.Empty;
        }

        /// <summary>
        /// Empty cells keep their current flag. Each filled cell becomes available only when its
        /// item is among things, compared with ==.
        /// </summary>
        public void SetAvailableItems(Item[] things) {
            for (int i = 0; i < _inventory.Cells.Length; i++) {
                if (_inventory.Cells[i].Thing == null) continue;

                bool has = false;

                for (int j = 0; j < things.Length; j++) {
                    // Cells are compared against every entry of things, so an empty array marks
                    // all filled cells as unavailable.
                    if (_inventory.Cells[i].Thing == things[j]) {
                        has = true;
                        break;
                    }
                }
                _inventory.Cells[i].SetAvailable(has);
            }
            Refresh();
        }

        public void ResetAvailable() {
            for (int i = 0; i < _inventory.Cells.Length; i++) {
                _inventory.Cells[i].SetAvailable(true);
            }
        }

        /// <summary>
        /// Saves the status so a drag can reapply it. Only "Hunger" and "Thirst" change cells: a
        /// cell blinks when it holds food whose consume effect raises that stat, and every other
        /// cell is switched off. The cond argument is not read.
        /// </summary>
        private void Blink(bool cond, string statusUid) {
            if (statusUid == string.Empty) return;

            _statusUid = statusUid;

            // Any other non-empty status is stored but changes no cell.
            if (_statusUid == "Hunger") {
                for (int i = 0; i < _inventory.Cells.Length; i++) {
                    if (_inventory.Cells[i].Thing != null && _inventory.Cells[i].Thing.Kind == ThingClass.Food &&
                        _inventory.Cells[i].Thing.OnConsume.Hunger > 0) {
                        _view.SetBlink(true, i);
                    } else {
                        _view.SetBlink(false, i);
                    }
                }
            }

            if (_statusUid == "Thirst") {
                for (int i = 0; i < _inventory.Cells.Length; i++) {
                    if (_inventory.Cells[i].Thing != null && _inventory.Cells[i].Thing.Kind == ThingClass.Food &&
                        _inventory.Cells[i].Thing.OnConsume.Thirst > 0) {
                        _view.SetBlink(true, i);
                    } else {
                        _view.SetBlink(false, i);
                    }
                }
            }
        }

        public void Detach() {
            _view.Detach();
        }

        /// <summary>
        /// Deselects after registering so the panel opens with nothing chosen. It then computes the
        /// upgrade step before the first Refresh, because Refresh shows _nextCost.
        /// </summary>
        public void Listen() {
            Debug.Log("[DragInventoryManager] <color=green>Listen</color>");
            _selection.Listen(Refresh);
            _selection.Register(_inventory);
            _view.Listen(OnInventoryClick, OnInventoryDrag, OnBuy, _dragItem);

            _selection.Deselect();
            _lowStatus.Listen(Blink);
            _onConsume.Listen(OnConsume);

            RefreshNext();
            Refresh();
        }

        public void Unlisten() {
            Debug.Log("[DragInventoryManager] <color=red>Unlisten</color>");
            _selection.Unlisten(Refresh);
            _selection.Unregister(_inventory);
            _view.Unlisten();

            _lowStatus.Unlisten(Blink);
            _onConsume.Unlisten(OnConsume);
        }

        /// <summary>
        /// At or past the largest size the buy button is hidden, and the cached step keeps its
        /// earlier values.
        /// </summary>
        private void RefreshNext() {
            if (_inventory.Cells.Length >= _settings.MaxSize("Backpack")) {
                _view.SetButtonVisible(false);
                return;
            }

            _view.SetButtonVisible(true);
            // Settings.Next throws if no level is larger than the current cell count, which the
            // guard above excludes when the levels are ordered by rising Size.
            _settings.Next("Backpack", _inventory.Cells.Length, out _nextSize, out _nextCost);
        }

        /// <summary>
        /// On the tutorial island the price is taken through DublonSubtract, with NextWithRefresh
        /// as the first callback and null as the second.
        /// </summary>
        private void OnBuy() {
            if (_tutorialManager.IsTutorialIIsland()) {
                _dublonSignals.DublonSubtract.Fire(_nextCost, NextWithRefresh, null);
                return;
            }
            // Elsewhere the purchase goes through DublonDelayedSubtract, with OnEnoughDublons and
            // Next as callbacks. OnEnoughDublons opens the NotEnoughSpace popup with the
            // continuation it receives.
            _dublonSignals.DublonDelayedSubtract.Fire(_nextCost, OnEnoughDublons, Next);
        }

        private void OnEnoughDublons(Action onNext) {
            _transitions.NotEnoughSpace.Fire(new Action[] { onNext });
        }

        private void Next() {
            _containersFactory.Resize(_nextSize);
        }

        /// <summary>
        /// A step sold by a popup grows the backpack from its size now: the cached step is stale
        /// (or unset) unless this panel has just listened.
        /// </summary>
        private void OnInventoryNext() {
            RefreshNext();
            Next();
        }

        /// <summary>
        /// The order matters: resize first, then read the next step from the new size, then redraw
        /// with the new cost. With levels sized 20, 30 and 40, a backpack of 20 grows to 30 and the
        /// button then shows the price of the 40 level.
        /// </summary>
        private void NextWithRefresh() {
            Next();
            RefreshNext();
            Refresh();
        }


        private void OnConsume(Item item) {
            ResetBlink();
        }

        private void OnInventoryClick(int index, IStorage storage) {
            _selection.OnClick(index, storage);
        }

        /// <summary>
        /// A drag can move food between cells, so an active status highlight is recomputed after
        /// the move.
        /// </summary>
        private void OnInventoryDrag(int index, IStorage storage) {
            _selection.OnDrag(index, storage);
            if (_statusUid != string.Empty) {
                Blink(true, _statusUid);
            }
        }

        public void Refresh() {
            _view.Refresh(_nextCost, _inventory);
        }
    }
}
