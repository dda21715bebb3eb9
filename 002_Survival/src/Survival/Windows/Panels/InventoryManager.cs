/*
 * Backs the inventory panel over the belt and backpack storages, which go to the view at
 * construction. Attach redraws the view each time it is attached. Unlisten unsubscribes the view
 * refresh and unregisters both storages from the SelectionManager. Refresh sets which actions the
 * view offers for the selected cell.
 */
using Acme.Gui.Interfaces;
using Containers;
using Containers.Models;
using Survival.Controllers;
using Survival.Views.Panels;
using Things.Enums;
using Zenject;

namespace Survival.Windows.Panels
{
	public class InventoryManager : IBackpack
	{
		private readonly UIInventoryPanel _view;
		private readonly IStorage         _inventory;
		private readonly IStorage         _belt;
		private readonly SelectionManager _selection;

		public InventoryManager(
			UIInventoryPanel view,
			[Inject(Id = "belt")]IStorage belt,
			[Inject(Id = "backpack")]IStorage inventory,
			SelectionManager selection
		)
		{
			_view = view;
			_belt = belt;
			_inventory = inventory;
			_selection = selection;
			_view.SetBelt(_belt);
			_view.SetInventory(_inventory);
		}

		public string Uid {
			get {
				return "Inventory";
			}
		}

		public void Attach(UnityEngine.Transform parent)
		{
			_view.Attach(parent);
			// Redraws on every attach so the panel shows current storage contents.
			_view.Refresh();
		}

		public void Detach()
		{
			_view.Detach();
		}

		public void Listen()
		{

		}

		public void Unlisten()
		{
			_selection.Unlisten(_view.Refresh);
			_selection.Unregister(_belt, _inventory);
			_view.Unlisten();
		}

		private void OnBelt(int index)
		{
			_selection.OnClick(index, _belt);
		}

		private void OnInventory(int index)
		{
			_selection.OnClick(index, _inventory);
		}

		private void Refresh()
		{
			_view.Refresh();

			Cell cell = _selection.Selected;

			if (cell != null && cell.Thing != null)
			{
				// Use is offered only for Consumable or Food items. Split needs a stack of two or
				// more, and Remove needs a destructible item. With no selection, or an empty
				// selected cell, the view is deselected.
				_view.SetUse(cell.Thing.Kind == ThingClass.Consumable ||
					cell.Thing.Kind == ThingClass.Food);
				_view.SetSplit(cell.Quantity > 1);
				_view.SetRemove(cell.Thing.IsDesctructable);
			}
			else
			{
				_view.Deselect();
			}
		}
	}
}
