/*
 * Runs the Christmas tree station panel. Players fill the input cells with the ingredients of the
 * station's first recipe. Once every cell holds enough, collecting consumes them and rolls two
 * gift stacks plus a dublon amount into the output. The take-gifts view hands out the first gift
 * at once, the second only after its cell has been unlocked by a video, and the dublons under the
 * same rule for cell 0; it then closes the panel and returns to the craft view. Put and click
 * filters registered with the shared selection limit the input cells to matching ingredients
 * within stack size. Attach must run before Listen, since it captures the station instance and its
 * tree.
 */
using Acme.Analytics;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Advertising.Enums;
using Construct.Model;
using Containers;
using Containers.Controllers;
using Containers.Models;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Views.Panels;
using Survival.Widgets;
using System.Collections.Generic;
using System.Linq;
using Things.Models;
using UnityEngine;
using Zenject;
using DefaultNamespace;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;

namespace Survival.Windows.Panels
{
    public class ChristmasManager : IBackpack
    {
        private readonly UIChristmasPanel _view;
        private readonly SelectionManager _selection;
        private readonly AdvertiseShow _advertise;
        private readonly StationManager _stations;
        /// <summary>
        /// Receives the gifts when they are taken from the output cells.
        /// </summary>
        private readonly StackContainer _container;
        private readonly LocalizationManager _localization;
        private readonly UIDragItem _dragItem;
        private readonly AnalyticsManager _analytics;
        private readonly Builder _builder;
        private readonly BackpackClose _backpackClose;
        private readonly ScreenStateChange _stateChange;
        private readonly Transitions _transitions;
        private readonly ChristmasGifts _gifts;
        private readonly SaveGameManager _save;

        private int _clicked;

        private StationInstance _instance;
        private ChristmasTreeView _tree;

        /// <summary>
        /// Recomputed by Refresh; OnCollect does nothing while it is false.
        /// </summary>
        private bool _isButtonActive;

        public ChristmasManager(UIChristmasPanel view,
            SelectionManager selection,
            AdvertiseShow advertise,
            StationManager stations,
            StackContainer container,
            LocalizationManager localization,
            UIDragItem dragItem,
            AnalyticsManager analytics,
            Builder builder,
            BackpackClose backpackClose,
            ScreenStateChange stateChange,
            Transitions transitions,
            ChristmasGifts gifts,
            SaveGameManager save)
        {
            _view = view;
            _selection = selection;
            _advertise = advertise;
            _stations = stations;
            _container = container;
            _localization = localization;
            _dragItem = dragItem;
            _analytics = analytics;
            _builder = builder;
            _backpackClose = backpackClose;
            _stateChange = stateChange;
            _transitions = transitions;
            _gifts = gifts;
            _save = save;
        }

        public string Uid => "Christmas";

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
            _instance = _stations.Current;
            _tree = FindTree();
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            // The filters are added before the storage is registered and are removed in Unlisten
            // with the same delegates.
            _selection.PutFilter(PutFilter);
            _selection.Filter(FilterClick);
            _selection.Listen(Refresh);
            _selection.Register(_instance.StorageInput);
            var header = _localization.Get("Station." + Uid, _instance.Name);
            _view.Listen(header, OnCollect, OnTakeGiftAndClose, OnOpenCell, _dragItem, _instance.StorageOutput);
            _view.ContainerListen(OnClick, OnDrag, _instance.StorageInput);
            _selection.Refresh();

            // The filters read this field, while Refresh and OnCollect read Recipes[0] directly,
            // so both must point at the same recipe.
            _instance.Manufacture.Recipe = _instance.Recipes[0];

            // A gift still waiting in the first output cell, or an unlocked second gift, reopens
            // the take-gifts view, so a reward survives closing the panel.
            if (_instance.StorageOutput.Cells.First().Thing != null ||
                _instance.StorageOutput.Cells[1].Thing != null && _instance.Data.First(x => x.Key == "Cell1").Value == 1)
            {
                int dublon = (int)_instance.Data.First(x => x.Key == "Dublons").Value;
                _view.OpenTakeGiftsWindow(_instance.StorageOutput.Cells, dublon);
            }
            else
            {
                _view.OpenCraftWindow(_instance.Manufacture.Recipe);
            }

            // FirstOrDefault skips a missing Cell0 or Cell1 entry here, unlike the First calls
            // elsewhere, which throw.
            for (int i = 0; i < 2; i++)
            {
                var data = _instance.Data.FirstOrDefault(f => f.Key == "Cell" + i);
                if (data != null && data.Value == 1)
                {
                    _view.Deactivate(i, true);
                }
            }

            Refresh();
        }

        public void Unlisten()
        {
            _selection.PutUnfilter(PutFilter);
            _selection.Unfilter(FilterClick);
            _selection.Unlisten(Refresh);
            _selection.Unregister(_instance.StorageInput);
            _view.ContainerUnlisten(_instance.StorageInput);
            _view.Unlisten();
        }

        private void OnOpenCell(int index)
        {
            _clicked = index;
            // The index is stored so the completion handler knows which cell to unlock.
            _advertise.ShowVideo("christmas", OnCompleteVideoCell);
        }

        private void OnCompleteVideoCell(Result advertiseResult)
        {
            // Any result other than Success leaves the cell locked and sends no analytics.
            if (advertiseResult != Result.Success)
            {
                return;
            }
            
            string cellId = "Cell" + _clicked;
            _instance.Data.First(x => x.Key == cellId).Value = 1;
            _view.Deactivate(_clicked, false);

            var eventProperties = new Dictionary<string, object>
            {
                {"containerindex", _clicked.ToString() }
            };
            
            _analytics.Event("station.container.open", eventProperties);
        }

        public ChristmasTreeView FindTree()
        {
            // The station Uid has its first character dropped before the builder lookup; the found
            // object must carry a ChristmasTreeView.
            return _builder.Find(_instance.Uid.Remove(0, 1)).GetComponent<ChristmasTreeView>();
        }

        private bool PutFilter(Cell cell, int index, CellContainer storage)
        {
            // Only puts into this station's input storage onto a cell that already holds a thing
            // are checked; everything else passes.
            if (storage.Storage.Uid == _instance.StorageInput.Uid && cell != null && cell.Thing != null)
            {
                if (_instance.Manufacture.Recipe == null) return false;
                
                var selectedCell = storage.Storage.Selected;
                if (selectedCell == null ||
                    selectedCell.Thing == null ||
                    selectedCell.Thing.Uid.Uid != cell.Thing.Uid.Uid)
                {
                    return false;
                }

                if (cell.Thing == null) return true;

                // The combined stack must fit: with a stack size of 10, a cell of 6 and a
                // selection of 5 the total is 11, so the put is refused.
                if (cell.Quantity + selectedCell.Quantity > selectedCell.Thing.StackSize)
                {
                    return false;
                }
            }

            return true;
        }

        private bool FilterClick(Cell cell, int index, CellContainer storage)
        {
            if (storage.Storage.Uid == _instance.StorageInput.Uid && cell != null && cell.Thing != null)
            {
                // The clicked thing must match the recipe ingredient at the same index, so index
                // must lie within the recipe's Consume array.
                Ingredient ingredient = _instance.Manufacture.Recipe.Consume[index];
                Cell storageCell = storage.Storage.Cells[index];

                if (ingredient.Thing.Uid != cell.Thing.Uid.Uid)
                    return false;

                if (storageCell.Thing == null)
                    return true;

                // Same stack limit as PutFilter, checked against the storage cell at that index.
                if (storageCell.Quantity + cell.Quantity > cell.Thing.StackSize)
                    return false;
            }

            return true;
        }

        public void OnCollect()
        {
            if (_isButtonActive)
            {
                GenerateGifts();
                
                // Removes exactly each ingredient's Amount and leaves any surplus in its cell;
                // Refresh has already required every cell to hold at least that much.
                for (int i = 0; i < _instance.Recipes[0].Consume.Length; i++)
                {
                    _instance.StorageInput.Cells[i].Remove(_instance.Recipes[0].Consume[i].Amount);
                }
                _selection.Refresh();

                int dublon = (int)_instance.Data.First(x => x.Key == "Dublons").Value;
                _view.OpenTakeGiftsWindow(_instance.StorageOutput.Cells, dublon);
            }
        }

        private void OnTakeGiftAndClose()
        {
            Cell cell = _instance.StorageOutput.Cells[0];

            // A first gift that does not fit the container stays in its output cell, and the take
            // view reopens on the next Listen.
            if (cell.Thing != null && _container.IsEnoughSpace(cell.Thing.Uid, cell.Quantity))
            {
                _container.Put(cell.Thing.Uid, cell.Quantity);
                cell.Reset();
            }

            cell = _instance.StorageOutput.Cells[1];
            // The second gift is handed over only once its video button is gone, that is after its
            // cell has been unlocked.
            if (!_view.IsVideoButtonEnable(1) && cell.Thing != null && _container.IsEnoughSpace(cell.Thing.Uid, cell.Quantity))
            {
                _container.Put(cell.Thing.Uid, cell.Quantity);
                cell.Reset();
            }
            
            if (!_view.IsVideoButtonEnable(0))
            {
                // The dublon payout depends on cell 0 being unlocked and is zeroed afterwards, so
                // a later take cannot add it twice.
                _save.GetPlayer().Dublon += (int)_instance.Data.First(x => x.Key == "Dublons").Value;
                _instance.Data.First(x => x.Key == "Dublons").Value = 0;
            }
            
            for (int i = 0; i < 2; i++)
            {
                var id = "Cell" + i;
                // Unlock flags reset after every take, so each new reward has to be unlocked
                // again; an unlocked second gift that did not fit keeps them.
                if (cell.Thing == null || _view.IsVideoButtonEnable(1))
                    _instance.Data.First(x => x.Key == id).Value = 0;
            }
            _selection.Refresh();

            _instance.StorageOutput.Fire(); //REFRESH CELLS VIEW

            //UPDATE CRAFT PANEL
            _view.OpenCraftWindow(_instance.Recipes[0]);

            //CLOSE PANEL
            _backpackClose.Fire();
            _stateChange.Fire(ScreenState.None);
            _transitions.Back.Fire();
        }

        private void Refresh()
        {
            _isButtonActive = true;
            // Starts true and turns false at the first short ingredient: amounts 3 and 2 against
            // quantities 3 and 1 give false.
            for (int i = 0; i < _instance.Recipes[0].Consume.Length; i++)
            {
                if (_instance.StorageInput.Cells[i].Quantity < _instance.Recipes[0].Consume[i].Amount)
                {
                    _isButtonActive = false;
                    break;
                }
            }

            RefreshToys();
            
            _view.SetActiveCollect(_isButtonActive);
            _view.Refresh(_instance.StorageInput);
            _view.Refresh(_instance.StorageOutput);
        }

        private void RefreshToys()
        {
            for (int i = 0; i < _instance.Recipes[0].Consume.Length; i++)
            {
                if (_instance.StorageInput.Cells[i].Quantity < _instance.Recipes[0].Consume[i].Amount)
                {
                    // Ornament i mirrors whether input cell i holds its full amount, matching the
                    // same test used for the collect button.
                    _tree.Hide(i);
                }
                else
                {
                    _tree.Show(i);
                }
            }
        }

        public void GenerateGifts()
        {
            // UnityEngine.Random.Range with ints excludes the upper bound, so the first gift is 1
            // to 4 items, the second 10 to 19 and the dublons 50 to 149. Both gifts are picked
            // independently and may be the same, and the gift list must not be empty.
            int randomValue = Random.Range(0,_gifts.List.Count);
            ThingType id = _gifts.List[randomValue];
            int quantity = Random.Range(1, 5);
            Item item = _gifts.Get(id);
            _instance.StorageOutput.Cells[0].Set(item, quantity, 0);

            randomValue = Random.Range(0,_gifts.List.Count);
            id = _gifts.List[randomValue];
            quantity = Random.Range(10, 20);
            item = _gifts.Get(id);
            _instance.StorageOutput.Cells[1].Set(item, quantity, 0);

            quantity = Random.Range(50, 150);
            _instance.Data.First(x => x.Key == "Dublons").Value = quantity;
        }

        private void OnClick(int index, IStorage storage)
        {
            _selection.OnClick(index, storage);
        }

        private void OnDrag(int index, IStorage storage)
        {
            _selection.OnDrag(index, storage);
        }
        
        public class Transitions
        {
            /// <summary>
            /// Fired last when the panel closes after the gifts are taken.
            /// </summary>
            public readonly OnBack Back;
        
            [Inject]
            public Transitions(WindowsController window, OnBack onBack)
            {
                Back = onBack;
            }
        }
    }
}
