/*
 * Recipe card showing the first result's icon and localized name, one icon per consumed
 * ingredient, and a blocked overlay when the recipe cannot be made. Awake builds a fixed pool of
 * ingredient images from the children of the resource grid. It also finds the button on the same
 * object, so Awake must run before Listen or Set.
 */
using Acme.Localization.Controllers;
using Acme.Models.Localization;
using Other.UISupport;
using Survival.Models;
using Survival.Widgets.UI.Button;
using System;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Widgets
{
    [RequireComponent(typeof(InteractableInterface.StandartView.InteractableComponent))]
    public class UIRecipieCell:MonoBehaviour
    {
        [Inject]
        private LocalizationManager _localization;

        [SerializeField]
        private InteractableInterface.StandartView.InteractableComponent _interactable;

        [SerializeField]
        private GameObject _resource;

        [SerializeField]
        private Image _recipieIcon;

        [SerializeField]
        private Image _blockedSprite;

        [SerializeField]
        private GridLayoutGroup _resourceGrid;

        [SerializeField]
        private Text _recipieLable;

        private Image[] _resources;

        private UISimpleButton _button;

        public InteractableInterface.StandartView.InteractableComponent InteractableComponent => _interactable;

        private void Awake()
        {
            // Pool entries follow the grid's child order; a child without an Image yields a null
            // entry.
            var count = _resourceGrid.transform.childCount;
            _resources = new Image[count];

            for (int i = 0; i < count; i++)
            {
                var cell = _resourceGrid.transform.GetChild(i);
                _resources[i] = cell.GetComponent<Image>();
            }

            _button = GetComponent<UISimpleButton>();
        }

        public void Listen(Action onClick)
        {
            _button.Listen(onClick);
        }

        public void Unlisten()
        {
            _button.Unlisten();
        }

        /// <summary>
        /// Expects at least one Result entry and no more Consume entries than pool images;
        /// otherwise the indexing throws.
        /// </summary>
        public void Set(StationRecipe recipie, bool canCreate = true)
        {
            var result = recipie.Result[0];

            _recipieIcon.SetSprite(result.Item.Icon);
            // The name is looked up by the result thing's Uid under the "Name" key.
            _recipieLable.text = _localization.Get(result.Thing.Uid, "Name");

            int index = 0;
            foreach (var item in recipie.Consume)
            {
                var cell = _resources[index];
                cell.gameObject.SetActive(true);

                cell.SetSprite(item.Item.Icon);
                index++;
            }

            // Pool images beyond the ingredient count are hidden. With four images and two
            // ingredients, entries 0 and 1 show icons and entries 2 and 3 are hidden.
            if(_resources.Length > index)
            {
                for(int i = index; i < _resources.Length;i++)
                {
                    var cell = _resources[i];
                    cell.gameObject.SetActive(false);
                }
            }

            CanCreate(canCreate);
        }

        public void CanCreate(bool isCan)
        {
            // The blocked overlay is visible exactly when creation is not possible.
            _blockedSprite.gameObject.SetActive(!isCan);
        }
    }
}
