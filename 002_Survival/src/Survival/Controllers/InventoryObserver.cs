/*
 * Puts items announced through the AddItem signal into the stack container and reports each stored
 * batch through AddItemMessage. When the container cannot hold a whole batch, the items are stored
 * one at a time, and the units that do not fit are counted per uid in a buffer. Tick then waits
 * out a short timer and opens the not-enough-space popup. It hands the popup two callbacks: one
 * puts the buffered items into the container and the other discards them. Initialize must run
 * before any items arrive, and the buffer is shared by OnAddItem and those callbacks.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Containers.Controllers;
using Survival.Signals;
using Survival.Views.UIView;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    public class InventoryObserver : IInitializable, ITickable
    {
        private readonly StackContainer _container;
        private readonly AddItemMessage _addMessage;
        private readonly AddItem _addItem;
        private readonly UINotEnoughSpacePopup _view;

        /// <summary>
        /// _isTimer and _currentTimer form a one-shot delay: it is armed when an item is buffered
        /// and disarmed when the popup is opened.
        /// </summary>
        private bool _isTimer;
        /// <summary>
        /// Delay in seconds of scaled time, so several overflowing items arriving within it lead to
        /// a single popup.
        /// </summary>
        private readonly float _timerPeriod = 0.05f;
        private float _currentTimer;

        private readonly Dictionary<string, int> _bufferedItems = new Dictionary<string, int>();
        private readonly Transitions _transitions;

        public InventoryObserver(StackContainer container, AddItemMessage addMessage, AddItem addItem, UINotEnoughSpacePopup view, Transitions transitions)
        {
            _container = container;
            _addMessage = addMessage;
            _addItem = addItem;
            _transitions = transitions;
            _view = view;
        }

        public void Initialize()
        {
            _addItem.Listen(OnAddItem);
        }

        public void Tick()
        {
            if (_isTimer)
            {
                _currentTimer += Time.deltaTime;
                if (_currentTimer >= _timerPeriod)
                {
                    // The popup manager runs these callbacks: AddBufferedItems retries the whole
                    // buffer, and ClearList empties it.
                    _transitions.NotEnoughSpace.Fire(new Action[] { AddBufferedItems, ClearList });
                    _currentTimer = 0;
                    _isTimer = false;
                }
            }
        }

        private void AddBufferedItems()
        {
            // Keys are collected first because removing entries from a Dictionary while
            // enumerating it throws; each entry is removed whatever Put returns.
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, int> pair in _bufferedItems)
            {
                _container.Put(new ThingType(pair.Key), pair.Value);
                keys.Add(pair.Key);
            }

            foreach (string s in keys)
            {
                _bufferedItems.Remove(s);
            }
        }

        private void ClearList()
        {
            _bufferedItems.Clear();
        }

        private void OnAddItem(string uid, int count)
        {
            // While the popup is showing, incoming items are discarded without being stored or
            // buffered.
            if (_view.isActiveAndEnabled)
            {
                return;
            }
            ThingType type = new ThingType(uid);
            if (_container.IsEnoughSpace(type, count))
            {
                _container.Put(type, count);
                _addMessage.Fire(type, count);
            }
            else
            {
                // Example: count 5 with room for 3 gives three single Puts that succeed and fire a
                // message each, and the other two raise _bufferedItems[uid] to 2 and arm the
                // timer.
                for (int i = count; i > 0; i--)
                {
                    if (_container.Put(type, 1))
                    {
                        _addMessage.Fire(type, 1);
                    }
                    else
                    {
                        _isTimer = true;
                        if (_bufferedItems.ContainsKey(uid))
                        {
                            _bufferedItems[uid]++;
                        }
                        else
                        {
                            _bufferedItems.Add(uid, 1);
                            // The timer restarts only when a new uid enters the buffer, so more
                            // units of an already buffered uid do not delay the popup.
                            _currentTimer = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bundles the window signal that opens NotEnoughSpacePopupManager with an Action[]
        /// argument.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<Survival.Windows.NotEnoughSpacePopupManager, Action[]> NotEnoughSpace;

            public Transitions(WindowsController window)
            {
                NotEnoughSpace = window.Window<Survival.Windows.NotEnoughSpacePopupManager, Action[]>();
            }
        }
    }
}
