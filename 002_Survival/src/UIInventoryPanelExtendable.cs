/*
 * Panel for the expandable backpack: one drag container plus a buy-cells button, its price label,
 * a scroller and a size fitter. Awake attaches a link component and a uid component to each
 * display cell and fires UpdateInterfaceTree. Refresh(cost, storage) rebinds the display to the
 * storage, which may have been resized, writes the price and then rewrites the cell uids from the
 * items they hold. SetInventory must run before Awake, since Awake reads the storage's cells.
 */
using System.Collections.Generic;
using UnityEngine;
using Survival.Widgets;
using Acme.Gui.Abstractions;
using Zenject;
using Acme.Gui.Signals;
using Survival.UIController;
using Survival.Widgets.UI.Button;
using UnityEngine.UI;

public class UIInventoryPanelExtendable : AbstractPanel
{
	[SerializeField]
	private UIDragContainerDisplay _inventory;
	[SerializeField]
	private UISimpleButton _buyCells;
	[SerializeField]
	private Text _cost;
    [SerializeField]
    private Survival.UIController.ScrollToObject _scroll;
    [SerializeField]
    private NewInventorySizeFitter _fitter;

    [Inject]
    private InteractableSelecterInventory _selecterInventory;
    [Inject]
    private InteractableInterface.Signals.UpdateInterfaceTree _interfaceTree;
    [Inject]
    private DiContainer _di;

    private Containers.IStorage _inventoryStorage;

    private List<InteractableInterface.StandartView.InteractableComponentInventory> _interactableList = new List<InteractableInterface.StandartView.InteractableComponentInventory>();
    private List<InteractableInterface.StandartView.InteractableComponent> _inventorySimple = new List<InteractableInterface.StandartView.InteractableComponent>();

    /// <summary>
    /// The selector is reparented and moved to last sibling so it is drawn above the cells.
    /// </summary>
    private void Awake()
    {
        _selecterInventory.transform.SetParent(transform, false);
        _selecterInventory.transform.SetAsLastSibling();
        InitializeInteractableInventory();
        _interfaceTree.Fire();
    }

    public void SetBlink(bool cond, int index)
    {
        _inventory.Cells[index].SetBlink(cond);
    }

    /// <summary>
    /// Cell uids come from the held item's Uid or, for an empty cell, the index, e.g. "4". The link
    /// components are not given a target here.
    /// </summary>
    private void InitializeInteractableInventory()
    {
        int count = _inventory.Cells.Count;
        for (int i = 0; i < count; i++)
        {
            var cell = _inventory.Cells[i];
            var interactable = cell.gameObject.AddComponent<InteractableInterface.StandartView.InteractableComponentInventory>();
            var modelCell = _inventoryStorage.Cells[i];
            _di.Inject(interactable);
            _interactableList.Add(interactable);

            var simple = cell.gameObject.AddComponent<InteractableInterface.StandartView.InteractableComponent>();
            var uid = modelCell.Thing != null ? modelCell.Thing.Uid.Uid : i.ToString();
            simple.SetComponentUid(uid);
            _di.Inject(simple);
            _inventorySimple.Add(simple);
        }
    }

    public void SetInventory(Containers.IStorage storage)
    {
        _inventoryStorage = storage;
        _inventory.Initialize(storage);
    }

    public void Listen(System.Action<int, Containers.IStorage> onInventory, System.Action<int, Containers.IStorage> onInventoryDrag,
					   System.Action onBuy, UIDragItem dragItem)
    {
		_inventory.Listen(onInventory, onInventoryDrag, dragItem);
        _buyCells.Listen(onBuy);
        // Each Listen also scrolls the view to object 1.
        _scroll.MoveToObject(1);
    }

    public override void Unlisten()
    {
        _inventory.Unlisten();
        _buyCells.Unlisten();
    }

    private void Refresh()
    {
        _inventory.Refresh();
        RefreshInteractable();
    }


    /// <summary>
    /// Reinitialising first lets the display pick up a new cell count after a purchase, before the
    /// uids are rewritten.
    /// </summary>
    public void Refresh(int cost, Containers.IStorage storage)
    {
        _inventory.Initialize(storage);
        _cost.text = cost.ToString();
        Refresh();
    }

    public void SetButtonVisible(bool cond)
    {
        _buyCells.gameObject.SetActive(cond);
        // Passes 80 to the fitter when the button is shown and 0 when it is hidden.
        _fitter.Refresh(cond ? 80 : 0);
    }

    private void RefreshInteractable()
    {
        // The loop count was fixed in Awake, and each index is also read from the storage, so the
        // storage needs at least that many cells.
        int count = _interactableList.Count;
        for (int i = 0; i < count; i++)
        {
            var modelCell = _inventoryStorage.Cells[i];
            string uid = modelCell.Thing != null ? modelCell.Thing.Uid.Uid : i.ToString();
            _inventorySimple[i].SetComponentUid(uid);
        }
        _interfaceTree.Fire();
    }
}
