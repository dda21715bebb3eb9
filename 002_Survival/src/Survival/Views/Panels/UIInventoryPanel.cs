/*
 * Shows the main inventory grid and the belt. It binds both to storages, wires their click and
 * drag callbacks plus the Use, Split and Remove buttons, and toggles the highlight of those
 * buttons. On Awake it attaches two interaction components to every cell and fires
 * UpdateInterfaceTree. One component is a link between containers; the other is a plain uid
 * holder. Refresh redraws both containers and rewrites those uids from the items now in each cell.
 * The storages must be set through SetInventory and SetBelt before Awake and Refresh read them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Acme.Gui.Abstractions;
using Zenject;
using Survival.Widgets;
using Acme.Gui.Signals;
using Survival.UIController;
using Survival.Widgets.UI.Button;
using Other;
using Acme.Gui.Controllers;
using Dublons.Signals;

namespace Survival.Views.Panels {
    public class UIInventoryPanel : AbstractPanel {
        [SerializeField]
        private UIDragContainerDisplay _inventory;
        [SerializeField]
        private UIDragContainerDisplay _belt;
        [SerializeField]
        private Text _dublon;
        [SerializeField]
        private UISimpleButton _use;
        [SerializeField]
        private UISimpleButton _split;
        [SerializeField]
        private UISimpleButton _remove;
        [SerializeField]
        private UIElementHighlight _useButton;
        [SerializeField]
        private UIElementHighlight _splitButton;
        [SerializeField]
        private UIElementHighlight _removeButton;
        [SerializeField]
        private Text _inventoryFull;

        [Inject]
        private InteractableSelecterInventory _selecterInventory;
        [Inject]
        private InteractableInterface.Signals.UpdateInterfaceTree _interfaceTree;
        [Inject]
        private DiContainer _di;

        private Containers.IStorage _inventoryStorage;
        private Containers.IStorage _beltStorage;

        private List<InteractableInterface.StandartView.InteractableComponentInventory> _interactableList = new List<InteractableInterface.StandartView.InteractableComponentInventory>();
        private List<InteractableInterface.StandartView.InteractableComponent> _inventorySimple = new List<InteractableInterface.StandartView.InteractableComponent>();
        private List<InteractableInterface.StandartView.InteractableComponent> _beltSimple = new List<InteractableInterface.StandartView.InteractableComponent>();

        /// <summary>
        /// Moves the injected selector under this panel as its last child, so it is drawn above the
        /// cells, before the per-cell components are built.
        /// </summary>
        private void Awake()
        {
            _selecterInventory.transform.SetParent(transform, false);
            _selecterInventory.transform.SetAsLastSibling();
            InitializeInteractableInventory();
            InitializeInteractableBelt();
            _interfaceTree.Fire();
        }

        public void SetBlink(bool cond, int index) {
            _inventory.Cells[index].SetBlink(cond);
        }

        /// <summary>
        /// Reads _inventoryStorage.Cells by the display's cell index, so the storage needs at least
        /// as many cells as the display.
        /// </summary>
        private void InitializeInteractableInventory()
        {
            int count = _inventory.Cells.Count;
            for (int i = 0; i < count; i++)
            {
                var cell = _inventory.Cells[i];
                var interactable = cell.gameObject.AddComponent<InteractableInterface.StandartView.InteractableComponentInventory>();
                var modelCell = _inventoryStorage.Cells[i];
                // The link uid names the item in the cell, or the cell index when the cell is
                // empty: an axe with Uid "axe" gives "ToBelt" plus "axe", and empty cell 3 gives
                // "ToBelt3". Every link targets belt cell 1, so the belt needs at least two cells.
                string uid = modelCell.Thing != null ? "ToBelt" + modelCell.Thing.Uid.Uid : "ToBelt" + i;
                interactable.Set(uid, _belt.Cells[1].transform);
                // A drag that ends on any belt cell counts as a click on this cell's link and then
                // clears its selection. Drops anywhere else are ignored here.
                cell.ListenEndDrag(interactable.OnStart, delegate (GameObject obj)
                {
                    if (_belt.Cells.Any(f=>f.gameObject == obj))
                    {
                        interactable.OnClick();
                        interactable.Deselect();
                        interactable.IsSelected = false;
                    }

                });

                _di.Inject(interactable);
                _interactableList.Add(interactable);

                var simple = cell.gameObject.AddComponent<InteractableInterface.StandartView.InteractableComponent>();
                uid = modelCell.Thing != null ? modelCell.Thing.Uid.Uid : i.ToString();
                simple.SetComponentUid(uid);
                _di.Inject(simple);
                _inventorySimple.Add(simple);
            }
        }

        /// <summary>
        /// Belt links are named by index and target inventory cell 1. Unlike the inventory links,
        /// they are not kept in a list, so Refresh never rewrites them.
        /// </summary>
        private void InitializeInteractableBelt()
        {
            int count = _belt.Cells.Count;
            for (int i = 0; i < count; i++)
            {
                var cell = _belt.Cells[i];
                var interactable = cell.gameObject.AddComponent<InteractableInterface.StandartView.InteractableComponentInventory>();
                interactable.Set("inventory" + i, _inventory.Cells[1].transform);

                _di.Inject(interactable);

                var simple = cell.gameObject.AddComponent<InteractableInterface.StandartView.InteractableComponent>();
                var modelCell = _beltStorage.Cells[i];
                var uid = modelCell.Thing != null ? modelCell.Thing.Uid.Uid : i.ToString();
                simple.SetComponentUid(uid);
                _di.Inject(simple);
                _beltSimple.Add(simple);
            }
        }

        /// <summary>
        /// Must be called before Awake and Refresh, which both index this storage.
        /// </summary>
        public void SetInventory(Containers.IStorage storage) {
            _inventoryStorage = storage;
            _inventory.Initialize(storage);
        }

        public void SetBelt(Containers.IStorage storage) {
            _beltStorage = storage;
            _belt.Initialize(storage);
        }

        public void Listen(System.Action<int, Containers.IStorage> onInventory, System.Action<int, Containers.IStorage> onInventoryDrag,
                           System.Action<int, Containers.IStorage> onBelt, System.Action<int, Containers.IStorage> onBeltDrag, 
                           System.Action onUse, System.Action onSplit, System.Action onRemove, UIDragItem dragItem) {
            _inventory.Listen(onInventory, onInventoryDrag, dragItem);
            _belt.Listen(onBelt, onBeltDrag, dragItem);
            _use.Listen(onUse);
            _split.Listen(onSplit);
            _remove.Listen(onRemove);
        }

        public override void Unlisten() {
            _inventory.Unlisten();
            _belt.Unlisten();
            _use.Unlisten();
            _split.Unlisten();
            _remove.Unlisten();
        }

        public void SetDublon(int count) {
            _dublon.text = count.ToString();
        }

        public void Refresh() {
            _belt.Refresh();
            _inventory.Refresh();
            RefreshInteractable();
        }

        /// <summary>
        /// Rebuilds the same uids as InitializeInteractableInventory, so links follow the items
        /// after moves. It then fires the tree update so listeners see the new names.
        /// </summary>
        private void RefreshInteractable()
        {
            for (int i = 0; i < _interactableList.Count; i++)
            {
                var modelCell = _inventoryStorage.Cells[i];
                string uid = modelCell.Thing != null ? modelCell.Thing.Uid.Uid : i.ToString();
                _interactableList[i].Set("ToBelt" + uid, _belt.Cells[1].transform);
                _inventorySimple[i].SetComponentUid(uid);
            }

            for (int i = 0; i < _beltSimple.Count; i++)
            {
                var modelCell = _beltStorage.Cells[i];
                var uid = modelCell.Thing != null ? modelCell.Thing.Uid.Uid : i.ToString();
                _beltSimple[i].SetComponentUid(uid);
            }
            _interfaceTree.Fire();
        }

        public void SetUse(bool actual) {
            if (actual) {
                _useButton.SetHighlight();
            } else {
                _useButton.SetDefault();
            }
        }

        public void SetSplit(bool actual) {
            if (actual) {
                _splitButton.SetHighlight();
            } else {
                _splitButton.SetDefault();
            }
        }

        public void SetRemove(bool actual) {
            if (actual) {
                _removeButton.SetHighlight();
            } else {
                _removeButton.SetDefault();
            }
        }

        public void Deselect() {
            _useButton.SetDefault();
            _splitButton.SetDefault();
            _removeButton.SetDefault();
        }

        public bool IsActive() {
            return gameObject.activeSelf;
        }

        public void ShowInventoryFull(bool cond) {
            // Only calls SetActive when the state actually changes.
            if (_inventoryFull.gameObject.activeSelf != cond) {
                _inventoryFull.gameObject.SetActive(cond);
            }
        }
    }
}
