/*
 * Runs the belt quick-slot bar over a CellContainer. It keeps the view in step with the
 * container's storage and tracks which slot is selected. When the selected item is a Build or
 * SingleBuild thing, it fires FindConstructionPlace with that item's uid. Listen and Unlisten are
 * guarded by _listen. The hide-belt signal switches between them, so a hidden bar stops reacting
 * to storage changes and taps. On each Listen the selection is restored, either to an item queued
 * by the public OnBelt(Item) or to the last chosen slot. This is skipped while paused or swimming.
 */
using Acme.Gui.Interfaces;
using Containers.Controllers;
using Containers.Models;
using Construct.Model;
using LoadLevelManager.Signals;
using Things.Enums;
using Things.Models;
using UnityEngine;
using Survival.Views.Panels;
using Acme.Gui.Signals;
using Survival.Signals;
using Zenject;

namespace Survival.Windows.Panels
{
    public class HudBeltManager : IHud
    {
        private readonly UIHudBeltPanel _view;
        private readonly CellContainer _belt;
        private readonly HideBeltBar _onHideBeltBar;
        private readonly Pause _onPause;
        private readonly Swimming _onSwimming;
        private readonly ResetBuilding _onResetBuilding;
        private readonly FindConstructionPlace _findConstructionPlace;
        private readonly UnloadLevel _unloadLevel;


        private bool _isPause;
        private bool _isSwim;
        /// <summary>
        /// _itemSelected starts at 0, so the first Listen selects slot 0. A value of -1 means no
        /// slot is selected.
        /// </summary>
        private int _itemSelected;
        private bool _initialized;

        /// <summary>
        /// _needSelect holds the item queued by OnBelt(Item). It is consumed and cleared by the
        /// next Listen that gets past the pause and swim checks.
        /// </summary>
        private Item _needSelect;

        public HudBeltManager
        (
            UIHudBeltPanel view,
            CellContainer belt,
            HideBeltBar onHideBeltBar,
            Pause onPause,
            Swimming onSwimming,
            ResetBuilding onResetBuilding,
            FindConstructionPlace findConstructionPlace,
            UnloadLevel unloadLevel
        )
        {
            _view = view;
            _belt = belt;
            _onHideBeltBar = onHideBeltBar;
            _onPause = onPause;
            _onSwimming = onSwimming;
            _onResetBuilding = onResetBuilding;
            _findConstructionPlace = findConstructionPlace;
            _unloadLevel = unloadLevel;
            
            // The view is bound to the storage once here. Later changes reach it only through
            // Refresh.
            _view.Initialize(_belt.Storage);

            // The pause and swim flags are only recorded here. Listen reads them to decide whether
            // to show the bar and reselect.
            _onPause.Listen(b =>
            {
                _isPause = b;
            });
            
            _onSwimming.Listen(b =>
            {
                _isSwim = b;
            });

            _onResetBuilding.Listen(Refresh);

            _onHideBeltBar.Listen(OnHideBeltBar);
            // Dispose runs on level unload and drops the hide-belt and unload subscriptions.
            _unloadLevel.Listen(Dispose);
        }

        public string Uid
        {
            get { return "Belt"; }
        }

        private void Dispose()
        {
            _onHideBeltBar.Unlisten(OnHideBeltBar);
            _unloadLevel.Unlisten(Dispose);
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        private bool _listen;

        public void Listen()
        {
            if (_listen)
            {
                return;
            }
            _listen = true;
            _belt.Storage.Listen(Refresh);
            _view.Listen(OnBelt);

            // When paused or swimming, Listen still subscribes to storage and view, but it leaves
            // the bar hidden and keeps the current selection.
            if (_isPause)
            {
                return;
            }
            if (_isSwim)
            {
                return;
            }
            
            _view.OnHideBeltBar(false);
            
            if (_needSelect == null)
            {
                OnBelt(_itemSelected);
            }
            else
            {
                // If the queued item is not in the belt, ItemIndexOf returns -1. That clears the
                // selection through OnBelt(-1).
                OnBelt(ItemIndexOf(_needSelect));
                _needSelect = null;
            }
            
            Refresh();
        }

        public void Unlisten()
        {
            if (!_listen)
            {
                return;
            }
            _listen = false;
            Debug.Log("[BeltManager] <color=red>Unlisten</color>");
            _belt.Storage.Unlisten(Refresh);
            _view.Unlisten();
        }

        private void OnHideBeltBar(bool hide)
        {
            if (hide)
            {
                Unlisten();
            }
            else
            {
                Listen();
            }
            _view.OnHideBeltBar(hide);
        }

        private void Refresh()
        {
            _view.Refresh();
        }

        /// <summary>
        /// Tapping an empty slot is handled specially. If the current slot holds a non-build item,
        /// the tap is ignored. If it holds a build item or nothing is selected, the empty slot is
        /// selected without storing it. If the current slot is empty, the first occupied slot is
        /// chosen. Example: with an axe in slot 0 selected, tapping empty slot 2 does nothing.
        /// </summary>
        private void OnBelt(int index)
        {
            if (index != -1 && _belt.Storage.Cells[index].Thing == null)
            {
                if (_itemSelected != -1)
                {
                    Cell cell = _belt.Storage.Cells[_itemSelected];

                    if (cell.Thing != null)
                    {
                        if (cell.Thing.Kind != ThingClass.Build && cell.Thing.Kind != ThingClass.SingleBuild)
                        {
                            Debug.Log("[HudBeltManager] OnBelt");
                            return;
                        }

                        // Only the container's selection moves here. _itemSelected keeps the build
                        // slot, so a later Listen returns to it.
                        Select(index);
                        return;
                    }
                }
                else
                {
                    Select(index);
                    return;
                }

                // This fallback is reached only when the stored slot is empty. If every cell is
                // empty the loop finds nothing and the selection is left as is.
                int i = 0;
                foreach (Cell item in _belt.Storage.Cells)
                {
                    if (item.Thing != null)
                    {
                        _itemSelected = i;
                        Select(i);
                        return;
                    }
                    i++;
                }
            }
            else
            {
                // A tap on an occupied slot, or -1, is stored so that later Listen calls restore
                // it.
                _itemSelected = index;
                Select(index);
            }
        }

        
        private void Select(int index)
        {
            // The container is deselected before every select, including -1, which leaves nothing
            // selected.
            _belt.Deselect();
            _belt.Select(index);
            
            if (index == -1)
            {
                return;
            }
            
            //check item is builder            
            Item item = _belt.Storage.Cells[index].Thing;
            if (item != null)
            {
                if (item.Kind == ThingClass.Build || item.Kind == ThingClass.SingleBuild)
                {
                    // Build items start placement: their uid is sent so the construction system
                    // looks for a spot.
                    _findConstructionPlace.Fire(item.Uid.Uid);
                }
            }
        }

        public void OnBelt(Item item)
        {
            if (item == null)
            {
                return;
            }

            // An item not yet in the belt is only queued when the belt has room. Null is ignored.
            if (!_belt.Contains(item.Uid) && _belt.Full())
            {
                return;
            }
            _needSelect = item;
        }

        private int ItemIndexOf(Item item)
        {
            // Matching is by reference against each cell's Thing. The first match wins, and -1
            // means the item is not in the belt.
            for (int i = 0; i < _belt.Storage.Cells.Length; i++)
            {
                if (_belt.Storage.Cells[i].Thing != item)
                {
                    continue;
                }
                return i;
            }
            return -1;
        }
    }
}
