/*
 * List entry for a recipe that shows its name and icon and, when clicked, reports the index given
 * in Listen. Clicking does not change the highlight; the owner toggles it through Select and
 * Deselect.
 */
using Acme.Helpers;
using Other.UISupport;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Survival.Widgets
{
    public class UIRecipeSlot : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Image _selection;

        [SerializeField]
        private Text _name;

        private int _index;

        private Action<int> _onSelect;

        public void Set(string header, string icon)
        {
            _icon.SetSprite(icon);
            _name.text = header;
        }

        public void Listen(int index, Action<int> onSelect)
        {
            _index = index;
            _onSelect = onSelect;
        }

        public void Unlisten()
        {
            _onSelect = null;
        }

        public void Select()
        {
            _selection.Activate();
        }

        public void Deselect()
        {
            _selection.Deactivate();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Invokes _onSelect directly, so Listen must have run before any click arrives.
            _onSelect(_index);
        }
    }
}
