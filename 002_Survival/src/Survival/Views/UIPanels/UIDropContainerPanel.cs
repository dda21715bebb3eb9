/*
 * View for an opened container: it shows the header, image and loot rows, wires the take-all and
 * double buttons, and keeps the double button in step with ad availability. ShowVideoButton
 * decides whether the double offer exists at all. While the offer is on, Update shows the button
 * only when a video is ready and the device is online.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using InteractableDescription.Views;
using Containers.Models;
using Survival.Helpers;
using DefaultNamespace;
using UnityEngine.EventSystems;

namespace Survival.Views.UIPanels
{
    public class UIDropContainerPanel : AbstractPanel
    {
        [SerializeField] private Text _header;

        [SerializeField] private UIDropContainerDisplay _inventory;

        [SerializeField] private UISimpleButton _onTakeAll;

        [SerializeField] private UISimpleButton _onDouble;

        [SerializeField] private Image _image;

        [Inject] 
        private DiContainer _di;

        [Inject] private AdvertiseShow _advertise;

        private bool _conditionVideoButton;
        
        
        /// <summary>
        /// Relies on the display having placed the row for storage cell i at Cells[i]. Each row
        /// gets an ItemObjectFindDescription bound to that cell's thing and injected after SetItem.
        /// </summary>
        public void Set(IStorage storage)
        {
            _inventory.Initialize(storage);
            
            // A reused row keeps its description component; a new row gets one.
            for (int i = 0; i < storage.Cells.Length; i++)
            {
                var descriptionComp = _inventory.Cells[i].gameObject.GetComponent<ItemObjectFindDescription>();
                if (descriptionComp == null)
                    descriptionComp = _inventory.Cells[i].gameObject.AddComponent<ItemObjectFindDescription>();
                descriptionComp.SetItem(storage.Cells[i].Thing);
                _di.Inject(descriptionComp);
            }
        }

        /// <summary>
        /// Releases both button callbacks set in Listen.
        /// </summary>
        public override void Unlisten()
        {
            _onTakeAll.Unlisten();
            _onDouble.Unlisten();
        }

        public void Listen(string header, Sprite sprite, Action onTakeAll, Action onDouble)
        {
            _onTakeAll.Listen(onTakeAll);
            _onDouble.Listen(onDouble);
            _header.text = header;
            _image.sprite = sprite;
        }


        public void Refresh(int number, Sprite sprite, int count, string name, Color color)
        {
            _inventory.Refresh(number, sprite, count, name, color);
        }

        /// <summary>
        /// With false, the button is hidden and Update leaves it alone. With true, Update controls
        /// its visibility every frame.
        /// </summary>
        public void ShowVideoButton(bool cond)
        {
            _conditionVideoButton = cond;
            _onDouble.gameObject.SetActive(cond);
        }

        /// <summary>
        /// Polled every frame, so the button appears or disappears as an ad loads or the connection
        /// drops.
        /// </summary>
        private void Update()
        {
            if (_conditionVideoButton)
                _onDouble.gameObject.SetActive(_advertise.IsVideoReady() && !_advertise.NoInternet());
        }
    }
}
