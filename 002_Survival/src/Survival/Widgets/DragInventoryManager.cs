/*
 * Shows the belt and backpack storages in the inventory panel and routes the panel's clicks, drags
 * and Use, Split and Remove buttons to the shared SelectionManager. Listen registers both storages
 * and all callbacks, and Unlisten removes the same ones. Whenever the selection manager redraws,
 * Refresh enables the buttons that fit the selected cell. A low-status signal makes matching food
 * cells blink until something is consumed. Each step shows whether the backpack is full.
 */
using Containers;
using Containers.Models;
using Survival.Controllers;
using Survival.Interfaces;
using Survival.Signals;
using Survival.Views.Panels;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Survival.Widgets
{
    public class DragInventoryManager : Spreadsheets.Stepables.IStepable, IBackpack, Acme.Gui.Interfaces.IPanel
    {
        public string Uid { get { return "DragInventory"; } }

        [Zenject.Inject]
        public DragInventoryManager(UIInventoryPanel view, [Zenject.Inject(Id = "belt")] IStorage belt, [Zenject.Inject(Id = "backpack")] IStorage inventory,
            SelectionManager selection, UIDragItem dragItem, SaveGameManager save, LowStatusSignal lowStatus, Windows.Panels.HudBeltManager beltManager, Consume onConsume)
        {
            _view = view;
            _belt = belt;
            _inventory = inventory;
            _selection = selection;
            _dragItem = dragItem;
            _save = save;
            _lowStatus = lowStatus;
            _beltManager = beltManager;
            _onConsume = onConsume;

            _view.SetBelt(_belt);
            _view.SetInventory(_inventory);
            // An empty status uid means no blink is active.
            _statusUid = string.Empty;
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void ResetBlink()
        {
            // Returns early when no status is active; otherwise every backpack cell stops
            // blinking. Belt cells are not touched.
            if (_statusUid == string.Empty) return;
            for (int i = 0; i < _inventory.Cells.Length; i++)
            {
                _view.SetBlink(false, i);
            }
            _statusUid = string.Empty;
        }

        /// <summary>
        /// Stores the status. For "Hunger" or "Thirst", it marks each backpack food cell whose item
        /// has a positive value for that status; other status ids are only remembered. For example,
        /// food with Hunger 10 and Thirst 0 blinks for "Hunger" but not for "Thirst".
        /// </summary>
        private void Blink(bool cond, string statusUid)
        {
            if (statusUid == string.Empty) return;
            _statusUid = statusUid;
            if (_statusUid == "Hunger")
            {
                for (int i = 0; i < _inventory.Cells.Length; i++)
                {
                    if (_inventory.Cells[i].Thing != null && _inventory.Cells[i].Thing.Kind == Things.Enums.ThingClass.Food && _inventory.Cells[i].Thing.OnConsume.Hunger > 0)
                    {
                        _view.SetBlink(true, i);
                    }
                    else { _view.SetBlink(false, i); }
                }
            }
            if (_statusUid == "Thirst")
            {
                for (int i = 0; i < _inventory.Cells.Length; i++)
                {
                    if (_inventory.Cells[i].Thing != null && _inventory.Cells[i].Thing.Kind == Things.Enums.ThingClass.Food && _inventory.Cells[i].Thing.OnConsume.Thirst > 0)
                    {
                        _view.SetBlink(true, i);
                    }
                    else { _view.SetBlink(false, i); }
                }
            }
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            Debug.Log("[DragInventoryManager] <color=green>Listen</color>");
            _selection.Listen(Refresh);
            // Each Listen adds new containers for both storages; Unlisten removes them again by
            // Uid.
            _selection.Register(_belt, _inventory);
            _view.Listen(OnInventoryClick, OnInventoryDrag, OnBeltClick, OnBeltDrag,
                _selection.OnUse, _selection.OnSplit, _selection.OnRemove, _dragItem);
            _view.SetDublon(_save.GetPlayer().Dublon);
            // Runs after the Refresh listener is added, so the panel starts with no selection and
            // Refresh turns all three buttons off.
            _selection.Deselect();
            _lowStatus.Listen(Blink);
            _onConsume.Listen(OnConsume);
        }

        public void Unlisten()
        {
            Debug.Log("[DragInventoryManager] <color=red>Unlisten</color>");
            _selection.Unlisten(Refresh);
            _selection.Unregister(_belt, _inventory);
            _view.Unlisten();
            _lowStatus.Unlisten(Blink);
            _onConsume.Unlisten(OnConsume);
        }

        private void OnConsume(Things.Models.Item item)
        {
            ResetBlink();
        }

        private void OnBeltClick(int index, IStorage storage)
        {
            _selection.OnClick(index, storage);
        }

        private void OnInventoryClick(int index, IStorage storage)
        {
            _selection.OnClick(index, storage);
        }

        private void OnBeltDrag(int index, IStorage storage)
        {
            // Belt handling is skipped when the drop was rejected or the target slot ends up
            // empty.
            if (!_selection.OnDrag(index, storage)) return;
            Things.Models.Item item = storage.Cells[index].Thing;
            if (item == null) return;
            // The belt manager gets the dropped item only for Build or SingleBuild kinds; any
            // other kind passes null.
            _beltManager.OnBelt(item.Kind == Things.Enums.ThingClass.Build || item.Kind == Things.Enums.ThingClass.SingleBuild ? storage.Cells[index].Thing : null);
        }

        private void OnInventoryDrag(int index, IStorage storage)
        {
            _selection.OnDrag(index, storage);
            // Items may have moved between slots, so an active status blink is recomputed for the
            // new layout.
            if (_statusUid != string.Empty) Blink(true, _statusUid);
        }

        private void Refresh()
        {
            _view.Refresh();
            Cell cell = _selection.Selected;
            if (cell != null && cell.Thing != null)
            {
                // Use is only updated for the "Belt" and "Backpack" storages, and is enabled for
                // Consumable or Food items. For other storages the Use button keeps its previous
                // state.
                if (_selection.SelectedContainer.Storage.Uid.Equals("Belt") || _selection.SelectedContainer.Storage.Uid.Equals("Backpack"))
                {
                    _view.SetUse(cell.Thing.Kind == Things.Enums.ThingClass.Consumable || cell.Thing.Kind == Things.Enums.ThingClass.Food);
                }
                _view.SetSplit(cell.Quantity > 1);
                _view.SetRemove(cell.Thing.IsDesctructable);
            }
            else
            {
                _view.Deselect();
                _view.SetUse(false);
                _view.SetSplit(false);
                _view.SetRemove(false);
            }
        }

        /// <summary>
        /// The panel counts as paused while its view is inactive in the hierarchy.
        /// </summary>
        public bool IsPaused { get { return !_view.gameObject.activeInHierarchy; } }

        public void Step()
        {
            // Only the backpack is checked, not the belt.
            _view.ShowInventoryFull(IsFull(_inventory));
        }

        /// <summary>
        /// Full means no cell lacks a thing. The first empty cell returns false, and passing no
        /// storages counts as full.
        /// </summary>
        private bool IsFull(params IStorage[] storages)
        {
            foreach (IStorage stor in storages)
                foreach (Cell cell in stor.Cells)
                {
                    if (cell.Thing == null)
                        return false;
                }
            return true;
        }

        private readonly UIInventoryPanel _view;
        private readonly IStorage _inventory;
        private readonly IStorage _belt;
        private readonly SelectionManager _selection;
        private readonly UIDragItem _dragItem;
        private readonly SaveGameManager _save;
        private readonly LowStatusSignal _lowStatus;
        private readonly Windows.Panels.HudBeltManager _beltManager;
        private readonly Consume _onConsume;
        private string _statusUid;
    }
}
