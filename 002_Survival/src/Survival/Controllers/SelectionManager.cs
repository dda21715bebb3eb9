/*
 * Tracks one selected inventory cell across a set of registered storage containers. It turns
 * clicks, drags and button presses into moves, splits, uses, consumes and removals. Register wraps
 * each storage in a container from the factory, and Unregister drops it again. Selected and
 * SelectedContainer are the shared selection state that each handler reads and clears. Two filter
 * lists gate actions: selection filters for clicks, drags and splits, and put filters for drop
 * targets. After changes, the registered listener actions are invoked so views can redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using CellFunc = System.Func<Containers.Models.Cell, int, Containers.Controllers.CellContainer, bool>;

namespace Survival.Controllers
{
    public class SelectionManager
    {
        private readonly List<CellContainer> _containers = new List<CellContainer>();
        private readonly List<IActivity> _activities;
        private readonly List<Action> _listeners = new List<Action>();
        /// <summary>
        /// Selection filters. An empty list allows everything; otherwise one passing filter is
        /// enough.
        /// </summary>
        private readonly List<CellFunc> _filters = new List<CellFunc>();
        /// <summary>
        /// Drop-target filters, combined the same way as the selection filters: empty allows all,
        /// and any single pass is enough.
        /// </summary>
        private readonly List<CellFunc> _putFilter = new List<CellFunc>();
        private readonly ContainersFactory _factory;
        private readonly Consumator _consumator;

        public SelectionManager(List<IActivity> activities, ItemCrafted onItemCrafted, Consumator consumator, ContainersFactory factory)
        {
            _activities = activities;
            _factory = factory;
            _consumator = consumator;
            // Crafting changes storage contents, so each crafted item triggers a container
            // deselect and a redraw through Refresh.
            onItemCrafted.Listen(Refresh);
            // Negating the comparison sorts activities from highest to lowest Priority, so OnUse
            // tries the highest first; for example, priorities 1, 5, 3 become 5, 3, 1.
            _activities.Sort((a, b) => -a.Priority.CompareTo(b.Priority));
        }

        private Cell GetSelected()
        {
            // The projection runs lazily inside FirstOrDefault. SelectedContainer is therefore
            // left on the container whose Selected() returned a cell, or on the last container
            // when none did. It stays unchanged when no containers are registered.
            return _containers.Select(container =>
            {
                SelectedContainer = container;
                return container.Selected();
            }).FirstOrDefault(c => c != null);
        }

        //Выбранная ячейка
        public Cell Selected { get; private set; }

        public CellContainer SelectedContainer { get; private set; }

        private Cell GetEmpty(Cell selected)
        {
            Cell empty = null;
            // Every container is scanned and later matches overwrite earlier ones, so the result
            // is the last empty cell that passes the put filter, or null.
            foreach (CellContainer container in _containers)
            {
                Cell[] cells = container.Storage.Cells;
                for (var index = 0; index < cells.Length; index++)
                {
                    if (!cells[index].IsEmpty()) continue;
                    // The put filter receives the cell being split, not the empty candidate,
                    // together with the candidate's index and container.
                    if (PutFilter(selected, index, container)) empty = cells[index];
                }
            }
            return empty;
        }

        private int GetSelectedIndex()
        {
            var index = -1;
            // Returns -1 when nothing is selected, or when no cell in the selected container
            // carries the selected flag.
            if (SelectedContainer == null) return -1;
            foreach (Cell cell in SelectedContainer.Storage.Cells)
            {
                index++;
                if (cell.Selected) return index;
            }
            return -1;
        }

        public void Register(params IStorage[] storages)
        {
            // Each call adds a new container, so registering the same storage twice leaves two
            // entries, and Get finds only the first.
            foreach (IStorage storage in storages)
                _containers.Add(_factory.Cell(storage));
        }

        public void Filter(CellFunc filter)
        {
            _filters.Add(filter);
        }

        public void Unfilter(CellFunc filter)
        {
            _filters.Remove(filter);
        }

        public void PutFilter(CellFunc filter)
        {
            _putFilter.Add(filter);
        }

        public void PutUnfilter(CellFunc filter)
        {
            _putFilter.Remove(filter);
        }

        public void Unregister(params IStorage[] storages)
        {
            foreach (IStorage storage in storages)
            {
                CellContainer container = Get(storage);
                // Storages that were never registered are skipped.
                if (container == null) continue;
                container.Deselect();
                _containers.Remove(container);
            }
        }

        public void Listen(params Action[] refresh)
        {
            _listeners.AddRange(refresh);
        }

        public void Unlisten(params Action[] refresh)
        {
            foreach (Action r in refresh)
                _listeners.Remove(r);
        }

        private CellContainer Get(IStorage storage)
        {
            // Containers are matched by storage Uid, not by reference.
            return _containers.Find(x => x.Storage.Uid == storage.Uid);
        }

        public void OnClick(int index, IStorage storage)
        {
            CellContainer current = Get(storage);
            if (current == null) return;
            // The filters are asked about the current selection together with the clicked index
            // and container. A rejection only cancels the click when something is selected; with
            // no selection the click proceeds.
            if (!Filter(Selected, index, current) && Selected != null)
            {
                Deselect();
                return;
            }
            // Deselect current, so another selection will be acceprted.
            if (Selected != null)
                Deselect();

            // If a cell is still reported as selected and holds a thing, the clicked cell is not
            // selected and only the redraw happens.
            Cell selectedInstance = GetSelected();
            if (selectedInstance == null || selectedInstance.Thing == null)
            {
                // Select clicked.
                current.Select(index);
                // Selected is re-read from the containers after Select. SelectedContainer is then
                // set to the clicked container, because GetSelected may have left it on another
                // one.
                Selected = GetSelected();
                SelectedContainer = current;
            }
            Redraw();
        }

        /// <summary>
        /// Returns true when the drop was handled or nothing was selected. Returns false, after
        /// clearing the selection, when a filter rejects the drop.
        /// </summary>
        public bool OnDrag(int index, IStorage storage)
        {
            CellContainer current = Get(storage);
            if (current == null) return false;
            if (!Filter(Selected, index, current))
            {
                Deselect();
                return false;
            }

            // Deselect any cell on drag, to avoid weird visual effects
            current.Deselect();

            // Store cell which was dragged to.
            Cell cell = storage.Cells[index];


            if (Selected != null)
            {
                // The put filter is asked about the target cell with the target index, but with
                // the source container.
                if (!PutFilter(cell, index, SelectedContainer))
                {
                    Deselect();
                    return false;
                }

                // Moves the selected cell into the target slot of current, swapping or merging as
                // the container decides. The source storage then fires its change event and the
                // selection is cleared.
                current.SwapOrCombine(index, Selected, SelectedContainer);

                if (SelectedContainer != null)
                    SelectedContainer.Storage.Fire();
                Deselect();
            }
            Redraw();
            return true;
        }

        /// <summary>
        /// Runs only when a cell is selected, and only the first activity in priority order that is
        /// actual for the backpack screen. The redraw follows only when an activity ran.
        /// </summary>
        public void OnUse()
        {
            Cell cell = GetSelected();
            if (cell != null)
                foreach (IActivity activity in _activities)
                    if (activity.IsActual(ScreenState.Backpack))
                    {
                        activity.Act();
                        Redraw();
                        break;
                    }
        }

        public void OnConsume()
        {
            Cell current = GetSelected();
            if (current != null)
            {
                _consumator.Consume(current);
                // SelectedContainer was set by GetSelected above, so the storage that owns the
                // consumed cell is the one notified.
                SelectedContainer.Storage.Fire();
            }
            Refresh();
        }

        public void OnSplit()
        {
            Cell cell = GetSelected();
            if (cell != null && cell.Quantity > 1)
            {
                int index = GetSelectedIndex();
                if (!Filter(Selected, index, SelectedContainer))
                {
                    Deselect();
                    return;
                }
                // Integer halving moves the smaller half out: 5 leaves 3 and moves 2, and 2 leaves
                // 1 and moves 1.
                int quantity = cell.Quantity / 2;
                Cell empty = GetEmpty(cell);
                // Without an allowed empty cell the stack stays whole.
                if (empty != null)
                {
                    cell.Remove(quantity);
                    empty.Put(cell.Thing, quantity);
                }
            }
            Refresh();
        }

        public void OnRemove()
        {
            Cell current = GetSelected();
            // Only things flagged as destructible can be cleared.
            if (current != null && current.Thing != null && current.Thing.IsDesctructable)
            {
                current.Reset();
                SelectedContainer.Storage.Fire();
            }
            Refresh();
        }

        public void Deselect()
        {
            Selected = null;
            if (SelectedContainer != null)
            {
                SelectedContainer.Deselect();
                SelectedContainer = null;
            }
            // Refresh invokes the listeners, so clearing the selection always reaches the views.
            Refresh();
        }

        /// <summary>
        /// Only notifies listeners; Refresh also clears the selection marks of every container
        /// first.
        /// </summary>
        private void Redraw()
        {
            foreach (Action action in _listeners)
                action();
        }

        public void Refresh()
        {
            foreach (CellContainer container in _containers)
                container.Deselect();

            Redraw();
        }

        private bool PutFilter(Cell cell, int index, CellContainer container)
        {
            return _putFilter.Count == 0 ||
                   _putFilter.Any(filter => filter(cell, index, container));
        }

        private bool Filter(Cell cell, int index, CellContainer container)
        {
            return _filters.Count == 0 || _filters.Any(filter => filter(cell, index, container));
        }
    }
}
