/*
 * Backs the character info panel: four equipment slots (hat, cape, pants, boots at indices 0–3),
 * accessories, the belt, and the player's name, level and status bars. Listen registers the
 * storages, two cell filters and a refresh callback with the SelectionManager, and Unlisten
 * removes each of them. View clicks and drags go into the SelectionManager, which calls Refresh
 * back. A PutCloth signal moves the selected clothing item into its matching slot. Initialize must
 * run before Listen, because Refresh reads the cached player data.
 */
using Acme.Gui.Interfaces;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Save.Models;
using Survival.Controllers;
using Survival.Models;
using static Survival.Views.Other.ClothDragRelease;
using Survival.Views.Panels;
using Survival.Widgets;
using Things.Enums;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Windows.Panels
{
	public class InventoryInfoManagerNEW : IInitializable, IBackpack
	{
		private readonly UIInventoryInfoPanelNEW  _view;
		private readonly PlayerManager      _playerManager;
		private readonly PlayerStatus       _status;
		private readonly SelectionManager    _selectionManager;
		private readonly UIDragItem          _dragItem;
		private readonly IStorage            _equipment;
		private readonly IStorage            _backpack;
        private readonly IStorage            _belt;
		private readonly IStorage            _accessories;
		private readonly HudBeltManager      _beltManager;
		private readonly PutCloth             _putCloth;
		private readonly Transitions          _transitions;
		private PlayerJson _player;

		public InventoryInfoManagerNEW(
			UIInventoryInfoPanelNEW view,
			PlayerManager playerManager,
			PlayerStatus status,
			SelectionManager selectionManager,
			UIDragItem dragItem,
			[Inject(Id = "equipment")]IStorage equipment,
			[Inject(Id = "backpack")]IStorage backpack,
			[Inject(Id = "belt")]IStorage belt,
			[Inject(Id = "accessories")]IStorage accessories,
			PutCloth putCloth,
			Transitions transitions,
			HudBeltManager beltManager)
		{
			_view = view;
			_playerManager = playerManager;
			_status = status;
			_selectionManager = selectionManager;
			_dragItem = dragItem;
			_equipment = equipment;
			_backpack = backpack;
			_belt = belt;
			_beltManager = beltManager;
			_putCloth = putCloth;
			_accessories = accessories;
			_transitions = transitions;
			// The view gets its storages at construction, before any Listen.
			_view.SetEquipment(_equipment, _accessories);
            _view.SetBelt(_belt);
		}

		public string Uid {
			get {
				return "InventoryInfoNEW";
			}
		}

		public void Initialize()
		{
			// Refresh reads Name and Level from this cached object, so it must be set before
			// Listen calls Refresh.
			_player = _playerManager.GetPlayerJson();
		}

		/// <summary>
		/// In the equipment storage, true only when an item sits in its own slot: a Pants item
		/// returns true at index 2 and false at index 0. Empty cells and other kinds return false.
		/// In the belt, empty cells and the six listed uids return false. Every other container,
		/// including null, returns true.
		/// </summary>
		private bool Filter(Cell cell, int index, CellContainer container)
		{
            if (
                container != null &&container.Storage == _equipment
            )
            {
                if (cell == null || cell.Thing == null)
                {
                    return false;
                }
                switch (cell.Thing.Kind)
                {
                    case ThingClass.Hat:
                        return index == 0;
                    case ThingClass.Cape:
                        return index == 1;
                    case ThingClass.Pants:
                        return index == 2;
                    case ThingClass.Boots:
                        return index == 3;
                }
                return false;
            }

            if (
                container != null && container.Storage == _belt)
            {
                if (cell == null || cell.Thing == null)
                {
                    return false;
                }
                switch (cell.Thing.Uid.Uid)
                {
                    case "Lobster":
                    case "FishFresh":
                    case "BoatBody":
                    case "BoatRubber":
                    case "Mast":
                    case "Sail":
                        return false;
                }
            }
            
			return true;
		}

		/// <summary>
		/// In the equipment storage an empty target cell accepts anything. Otherwise the kind must
		/// match the slot: Boots is true at index 3 and false at 0, and indices above 3 are false.
		/// Backpack, other and null containers return true.
		/// </summary>
		private bool PutFilter(Cell cell, int index, CellContainer container)
		{
			if (container != null)
			{
				if (container.Storage == _equipment)
				{
					if (cell == null || cell.Thing == null)
					{
						return true;
					}

					switch (index)
					{
						case 0:
							return ThingClass.Hat == cell.Thing.Kind;
						case 1:
							return ThingClass.Cape == cell.Thing.Kind;
						case 2:
							return ThingClass.Pants == cell.Thing.Kind;
						case 3:
							return ThingClass.Boots == cell.Thing.Kind;
					}
					return false;
				}
				else if (container.Storage == _backpack)
				{
					return true;
				}
			}
			return true;
		}

		public void Attach(UnityEngine.Transform parent)
		{
			_view.Attach(parent);
		}

		public void Detach()
		{
			_view.Detach();
		}
		public void Listen()
		{
			_selectionManager.Listen(Refresh);
			// The storages and filters registered here must match the ones Unlisten removes.
			_selectionManager.Register(_equipment, _accessories, _belt);
			_selectionManager.PutFilter(PutFilter);
			_selectionManager.Filter(Filter);
			_putCloth.Listen(PutCloth);
			// ChangeName fills two callback slots, so both view actions open the name popup.
			_view.Listen(
				OnInventory,
				OnInventoryDrag,
                OnBeltClick,
                OnBeltDrag,
				OnBackpack,
				ChangeName,
                ChangeName,
				_dragItem
			);
			// The panel shows current values at once instead of waiting for a selection change.
			Refresh();
		}

		public void Unlisten()
		{
			_selectionManager.Unlisten(Refresh);
			_selectionManager.Unregister(_equipment, _accessories, _belt);
			_selectionManager.Unfilter(Filter);
			_selectionManager.PutUnfilter(PutFilter);
			_putCloth.Unlisten(PutCloth);
			_view.Unlisten();
		}

		private void OnBackpack()
		{
			_transitions.BackpackInfoPanel.Fire();
		}

		/// <summary>
		/// Clicks always go to the equipment storage, whatever storage argument the view passes.
		/// </summary>
		private void OnInventory(int index, IStorage storage)
		{
			_selectionManager.OnClick(index, _equipment);
		}

		private void OnInventoryDrag(int index, IStorage storage)
		{
			_selectionManager.OnDrag(index, _equipment);
		}

        private void OnBeltClick(int index, IStorage storage)
        {
            _selectionManager.OnClick(index, _belt);
        }

		private void ChangeName()
		{
			_transitions.ChangeName.Fire();
		}

        private void OnBeltDrag(int index, IStorage storage)
        {
            // Uses the storage the view passes. It stops if OnDrag returns false, and then reads
            // whatever item is at the index after the drag.
            if (!_selectionManager.OnDrag(index, storage)) { return; }
            Item item = storage.Cells[index].Thing;

            if (item == null) { return; }

            // The belt manager gets the item only when it is Build or SingleBuild. Any other item
            // kind sends null.
            _beltManager.OnBelt(item.Kind == ThingClass.Build || item.Kind == ThingClass.SingleBuild ? storage.Cells[index].Thing : null);
        }

		private void Refresh()
		{
			// The stored level is shown plus one (0 shows as 1). Health goes in normalized, with
			// 100 as its maximum. Hunger and thirst become integer percentages by truncation, e.g.
			// 0.456 becomes 45.
			_view.Set
			(
				_player.Name,
				_player.Level + 1,
				_status.Health.Normalized(),
				100,
				(int)(_status.Hunger.Normalized() * 100),
				(int)(_status.Thirst.Normalized() * 100)
			);
			_view.Refresh();
			RefreshEquipment();
		}

		/// <summary>
		/// Each empty slot gets its placeholder background sprite. Occupied slots keep whatever the
		/// view refresh drew.
		/// </summary>
		private void RefreshEquipment()
		{
			if (_equipment.Cells[0].Thing == null)
			{
				_view.SetSprite(0, "hat_background");
			}
			if (_equipment.Cells[1].Thing == null)
			{
				_view.SetSprite(1, "shirt_background");
			}
			if (_equipment.Cells[2].Thing == null)
			{
				_view.SetSprite(2, "pants_background");
			}
			if (_equipment.Cells[3].Thing == null)
			{
				_view.SetSprite(3, "shoes_background");
			}
		}

		private void PutCloth()
		{
			var cell = _selectionManager.Selected;

			if (cell == null || cell.Thing == null)
			{
				return;
			}

			// Maps the selected item's kind to its slot, e.g. Cape to 1. Any non-clothing kind
			// returns without changing anything.
			int index = -1;

			switch (cell.Thing.Kind)
			{
				case ThingClass.Hat:
					index = 0;
					break;
				case ThingClass.Cape:
					index = 1;
					break;
				case ThingClass.Pants:
					index = 2;
					break;
				case ThingClass.Boots:
					index = 3;
					break;
				default:
					return;
			}

			_selectionManager.OnDrag(index, _equipment);
			// Refreshes the selection after the move so the selection listeners run again.
			_selectionManager.Refresh();
		}

		/// <summary>
		/// Holds the open signals for the backpack panel and the name popup, resolved once from the
		/// WindowsController.
		/// </summary>
		public class Transitions
		{
			public readonly Acme.Gui.Signals.OpenSignal<BackpackInfoManager> BackpackInfoPanel;
			public readonly Acme.Gui.Signals.OpenSignal<ChangeNamePopupManager> ChangeName;

			public Transitions(Acme.Gui.Controllers.WindowsController window)
			{
				BackpackInfoPanel = window.Window<BackpackInfoManager>();
				ChangeName = window.Window<ChangeNamePopupManager>();
			}
		}
	}
}
