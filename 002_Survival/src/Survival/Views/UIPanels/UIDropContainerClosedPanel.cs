/*
 * View for a closed container: it shows the header, image and ingredient rows, and wires the break
 * button. Set must run before Refresh so the rows exist. Refresh forwards to the row display by
 * index.
 */
using System;
using Acme.Gui.Abstractions;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Survival.Models;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Views.UIPanels
{
    public class UIDropContainerClosedPanel : AbstractPanel
    {
        [SerializeField] private Text _header;

        [SerializeField] private UIDropContainerDisplay _inventory;

        [SerializeField] private UISimpleButton _onBreak;

        [SerializeField] private Image _image;

        public void Set(IStorage storage)
        {
            _inventory.Initialize(storage);
        }
        
        public void Listen(string header, Sprite sprite, Action onBreak)
        {
            _header.text = header;
            _image.sprite = sprite;
            _onBreak.Listen(onBreak);
        }


        /// <summary>
        /// number is the row index laid out by Set, which matches the storage cell index.
        /// </summary>
        public void Refresh(int number, Sprite sprite, int count, string name, Color color)
        {
            _inventory.Refresh(number, sprite, count, name, color);
        }
    }
}
