/*
 * Double-reward window that mirrors one storage in several drag-container displays, with a video
 * button and any number of close buttons. SetInventory binds every display to the storage and
 * swaps each cell's description component for a find-description one, injected through Zenject.
 * FillContainers, ClearContainers and Refresh then update the cells' visuals.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using InteractableDescription.Views;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Survival.Views.UIView {
    public class UIDoubleRewardView : AbstractWindowPrefab {
        [SerializeField] private UIDragContainerDisplay[] _containers;
        [SerializeField] private UISimpleButton[] _closeButtons;
        [SerializeField] private UISimpleButton _videoButton;

        /// <summary>
        /// Zenject container, used to inject dependencies into the components added at runtime.
        /// </summary>
        [Inject] private DiContainer _di;

        /// <summary>
        /// Every close button invokes the same onClose.
        /// </summary>
        public void Listen(Action onVideo, Action onClose) {
            _videoButton.Listen(onVideo);
            foreach (var closeButton in _closeButtons) {
                closeButton.Listen(onClose);
            }
        }

        public void ShowVideoButton(bool show) {
            _videoButton.gameObject.SetActive(show);
        }

        public override void Unlisten() {
            _videoButton.Unlisten();
            foreach (var closeButton in _closeButtons) {
                closeButton.Unlisten();
            }
        }

        /// <summary>
        /// Every display gets the same storage. Each display must have at least
        /// storage.Cells.Length cells, each carrying an ItemObjectDescription, or the indexing or
        /// the GetComponent call fails.
        /// </summary>
        public void SetInventory(IStorage storage) {
            foreach (var uiDragContainerDisplay in _containers) {
                uiDragContainerDisplay.Initialize(storage);
                for (int i = 0; i < storage.Cells.Length; i++) {
                    var cell = uiDragContainerDisplay.Cells[i];
                    // The plain description component is disabled and a find-description component
                    // is added in its place, once per cell.
                    cell.gameObject.GetComponent<ItemObjectDescription>().enabled=false;
                    // An existing ItemObjectFindDescription is reused, so calling SetInventory
                    // again does not add duplicates.
                    var item = cell.gameObject.GetComponent<ItemObjectFindDescription>();
                    if (item == null)
                        item = cell.gameObject.AddComponent<ItemObjectFindDescription>();
                    item.SetItem(storage.Cells[i].Thing);
                    // Injection happens after SetItem, on both new and reused components.
                    _di.Inject(item);
                }
            }
        }

        /// <summary>
        /// Writes each cell's icon and quantity text directly, with 0 as the third value. Every
        /// storage cell needs a non-null Thing, and each display needs at least as many cells as
        /// the storage.
        /// </summary>
        public void FillContainers(Containers.Models.Storage storage) {
            var cells = storage.Cells;
            foreach (var container in _containers) {

                for (var i = 0; i < cells.Length ; i++) {

                    container.Cells[i].Set(cells[i].Thing.Icon, cells[i].Quantity.ToString(), 0);

                }

            }
        }

        /// <summary>
        /// Clears every cell in every display, whatever its storage holds.
        /// </summary>
        public void ClearContainers() {
            foreach (var container in _containers) {
                foreach (var cell in container.Cells) {
                    cell.Clear();
                }
            }
        }
        public void Refresh() {
              foreach (var container in _containers) {
                container.Refresh();
            }
        }
    }
}
