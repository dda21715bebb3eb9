/*
 * Keeps the held-item drawing in step with the selected inventory cell. Other activities call Draw
 * to show an item and Use to play its use animation, both through ArmsDrawer. This class never
 * offers an action of its own: IsActual always returns false, Check always returns false and Act
 * does nothing. Its only effect during activity polling is to hide the drawing once the selection
 * no longer matches what was drawn, or once the screen leaves play.
 */
using Containers.Controllers;
using Containers.Models;
using Survival.Drawers;
using Survival.Windows;
using System;
using Things.Enums;
using Things.Models;
using UnityEngine;

namespace Survival.Activities
{
    public class Arms : IActivity
    {
        private readonly ArmsDrawer _armsDrawer;
        private readonly StackContainer _container;

        /// <summary>
        /// _selected caches the last cell read from the container; _currentSelect is the thing type
        /// last passed to Draw and is what IsActual compares the selection against.
        /// </summary>
        private Cell _selected;
        private ThingType _currentSelect;

        public Arms(ArmsDrawer armsDrawer, StackContainer container)
        {
            this._armsDrawer = armsDrawer;
            this._container = container;
        }

        public string Icon { get { return "function_icon_01"; } }
        public int Priority { get { return 9999; } }

        public void Draw(ThingType name, ThingUse use)
        {
            _currentSelect = name;
            // Hammers are drawn by their use name. Any other use is drawn by the thing type's
            // name, so two different axes can have different drawings.
            switch (use)
            {
                case ThingUse.Hammer:
                    _armsDrawer.Draw(use, use.ToString());
                    break;
                case ThingUse.MetalHammer:
                    _armsDrawer.Draw(use, use.ToString());
                    break;
                default:
                    _armsDrawer.Draw(use, name.ToString());
                    break;
            }
        }

        public void Disable()
        {
            // Guards against a missing drawer; the other members call it without a check.
            if (_armsDrawer == null) return;
            _armsDrawer.Disable();
        }

        public void Use(ThingUse use, Action action, Action actionStart = null)
        {
            _armsDrawer.Use(use, action, actionStart);
        }

        /// <summary>
        /// In play, the drawing is hidden when the selected cell is empty or holds a different
        /// thing type than the last Draw, or when nothing is being drawn. With no selected cell,
        /// the drawing is left as it is.
        /// </summary>
        public bool IsActual(ScreenState state)
        {
            switch (state)
            {

                case ScreenState.Play:
                    if (_armsDrawer.IsDrawing)
                    {
                        _selected = _container.Selected();
                        if (_selected != null)
                        {
                            if (_selected.Thing == null || _selected.Thing.Uid.Equals(_currentSelect) == false)
                                _armsDrawer.Disable();
                        }
                    }

                    else
                        _armsDrawer.Disable();
                    break;
                default:
                    // Outside play, the drawing is disabled once. Clearing _selected makes later
                    // non-play polls do nothing until play selects a cell again.
                    if (_selected == null)
                        break;
                    _selected = null;
                    _armsDrawer.Disable();
                    break;
            }
            return false;
        }

        public void Act()
        {

        }

        public bool Check()
        {
            return false;
        }
    }
}
