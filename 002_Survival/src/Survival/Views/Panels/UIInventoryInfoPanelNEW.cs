/*
 * Inventory info panel that shows the player's name and health, three drag-and-drop item grids
 * (right, left, belt) bound to storages, and backpack and name buttons. The owner binds storages
 * with SetEquipment and SetBelt, then calls Listen to route cell clicks and drags to its
 * callbacks, and calls Refresh to redraw. Unlisten detaches the buttons after the base panel's own
 * cleanup.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels {
    public class UIInventoryInfoPanelNEW : AbstractPanel {
        [SerializeField] private Text _playerName;
        [SerializeField] private Slider _health;
        [SerializeField] private Text _healthAmount;


        [SerializeField] private UISimpleButton _backpack;
        [SerializeField] private UISimpleButton _change;
        [SerializeField] private UISimpleButton _nameButton;
        [SerializeField] private Text _nameText;


        [SerializeField] private UIDragContainerDisplay _itemsRight;
        [SerializeField] private UIDragContainerDisplay _itemsLeft;
        [SerializeField] private UIDragContainerDisplay _belt;

        /// <summary>
        /// Equipment fills the right grid and accessories fill the left grid.
        /// </summary>
        public void SetEquipment(IStorage equipment, IStorage accessories) {
            _itemsRight.Initialize(equipment);
            _itemsLeft.Initialize(accessories);
        }

        public void SetBelt(IStorage storage) {
            _belt.Initialize(storage);
        }

        /// <summary>
        /// All three grids share the one dragItem. The left grid gets null click and drag
        /// callbacks, so only the right grid and the belt report cell actions. _nameButton forwards
        /// onNameText and _change forwards onNameButton.
        /// </summary>
        public void Listen(Action<int, IStorage> onCell, Action<int, IStorage> onDrag,
            Action<int, IStorage> onBeltClick,
            Action<int, IStorage> onBeltDrag, Action onBackpack, Action onNameText,
            Action onNameButton, UIDragItem dragItem) {
            _itemsRight.Listen(onCell, onDrag, dragItem);
            _belt.Listen(onBeltClick, onBeltDrag, dragItem);
            _itemsLeft.Listen(null, null, dragItem);

            _backpack.Listen(onBackpack);
            _nameButton.Listen(onNameText);
            _change.Listen(onNameButton);

            // Moving the backpack button to the last sibling makes it render above the other
            // children of its parent.
            _backpack.transform.SetAsLastSibling();
        }

        public override void Unlisten() {
            base.Unlisten();
            _backpack.Unlisten();
            _nameButton.Unlisten();
            _change.Unlisten();
        }

        public void Set(string playerName, int level, float health, int bleed, int hunger, int thirst) {
            _playerName.text = playerName;

            _health.value = health;
            // The label treats health as a fraction of 1 and shows the truncated percent: 0.756
            // gives 75, displayed as "75/100".
            _healthAmount.text = (int) (health * 100) + "/100";
        }


        /// <summary>
        /// Only the right grid and the belt are redrawn.
        /// </summary>
        public void Refresh() {
            _itemsRight.Refresh();
            _belt.Refresh();
        }

        /// <summary>
        /// index must be a valid cell of the right grid. The background's second argument is passed
        /// empty.
        /// </summary>
        public void SetSprite(int index, string sprite) {
            _itemsRight.Cells[index].SetBackground(sprite, string.Empty);
        }
    }
}
