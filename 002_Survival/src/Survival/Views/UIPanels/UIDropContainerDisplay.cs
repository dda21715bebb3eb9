/*
 * Pooled row list for a container. Initialize lays out one row per storage cell, reusing
 * deactivated rows and instantiating new ones from the prefab, and Refresh fills a row by index.
 * Rows are never destroyed, so the pool grows only to the largest storage shown.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Helpers;
using Containers;
using Containers.Models;
using Survival.Widgets.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using InteractableDescription.Views;

namespace Survival.Views.UIPanels
{
    public class UIDropContainerDisplay : MonoBehaviour
    {
        [SerializeField] private UIDropContainerCell _prefab;

        [Inject] private DiContainer _di;

        private Transform _container;

        public readonly List<UIDropContainerCell> Cells = new List<UIDropContainerCell>();

        public void Initialize(IStorage storage)
        {
            _container = transform;
            Build(storage.Length);
        }

        private void Build(int count)
        {
            // Hiding every row first keeps rows left over from a larger storage hidden.
            foreach (var cell in Cells)
            {
                GameObjectExtensions.Deactivate(cell);
            }

            for (var i = 0; i < count; i++)
            {
                // Get takes the first inactive cell in list order. After this loop,
                // Cells[0..count-1] are therefore the shown rows in order, and Refresh can index
                // Cells by storage cell number.
                var cell = Get();
                cell.Clear();
                GameObjectExtensions.Activate(cell);
            }
        }


        private UIDropContainerCell Get()
        {
            return Cells.FirstOrDefault(x => x.gameObject.activeSelf == false) ?? Create();
        }

        private UIDropContainerCell Create()
        {
            var ui = Instantiate(_prefab, _container, false);
            // Injects the new row's components from the DI container, which Instantiate alone does
            // not do.
            _di.InjectGameObject(ui.gameObject);
            Cells.Add(ui);
            return ui;
        }

        public void Refresh(int number, Sprite sprite, int count, string name, Color color)
        {
            Cells[number].Set(sprite, count, name, color);
        }
    }
}
