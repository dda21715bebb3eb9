/*
 * Runs the reward-box screen after death: it builds a row of boxes holding randomly chosen items,
 * lets the player open them strictly in order, and saves the winnings before going back to the
 * game scene. Show loads the player record and calls Initialize, which runs once. Initialize reads
 * the stored containers, picks an ingredient for each configured box and reveals the boxes one
 * after another. OnClick routes a box to the free, video or dublon path, and each successful path
 * marks it as _selected and adds its ingredient to the player's saved items. OnRestart writes
 * those items back and loads the Game scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using DefaultNamespace;
using DG.Tweening;
using Save.Models;
using Survival.Components;
using Survival.Controllers;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using Cell = Containers.Models.CellData;
using Cells = Containers.Models.CellsData;
using Storage = Containers.Models.StorageJson;
using Random = UnityEngine.Random;

namespace Survival.GameOver
{
    public class BoxesWindowManager : AbstractWindowManager, IRootWindow
    {
        public enum BoxKind
        {
            Free,
            Video,
            Dublon
        }

        /// <summary>
        /// Configured boxes, the pool Free boxes draw from when the inventory holds too little, and
        /// a bonus list added on save under a statistic condition.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public Box[] Boxes;
            public Ingredient[] Ingredients;
            public Ingredient[] NewbieBonusIngredients;
        }

        [Serializable]
        public class Box
        {
            [Serializable]
            public class Reward
            {
                public ThingType Ingredient;
                public int minValue;
                public int maxValue;
            }
            public BoxKind Kind;
            public Reward[] Rewards;
            public int Cost;

            /// <summary>
            /// Rolls an amount for every reward. Random.Range over ints excludes its upper bound,
            /// hence the +1: minValue 2 and maxValue 5 give 2, 3, 4 or 5.
            /// </summary>
            public Ingredient[] SetIngredients()
            {
                var ingredients = new Ingredient[Rewards.Length];
                for (int i = 0; i < ingredients.Length; i++)
                {
                    ingredients[i] = new Ingredient()
                    {
                        Thing = Rewards[i].Ingredient, Amount = Random.Range(Rewards[i].minValue, Rewards[i].maxValue + 1)
                    };
                }

                return ingredients;
            }
        }
        
        public class Transitions
        {
            public readonly OpenSignal<BankManager, string> Bank;
            
            public Transitions(WindowsController window)
            {
                Bank = window.Window<BankManager, string>();
            }
        }

        private readonly List<BoxView> _boxes = new List<BoxView>();
        /// <summary>
        /// Box places already reported to analytics, so each place is reported at most once.
        /// </summary>
        private readonly List<int> _analyticsEvent = new List<int>();
        private readonly LoadLevelManager.LevelManager _levelManager;
        private readonly Items _db;
        private readonly BoxesWindowView _view;
        private readonly BoxesWindowManager.Settings _settings;
        private readonly BoxView _prefab;
        private readonly AdvertiseShow _advertise;
        private readonly IDataService _service;
        private readonly AnalyticsManager _analitics;
        private readonly Statistics.StatisticsManager _statisticsManager;
        private readonly Dublons.Signals.DublonSignals _dublonSignals;
        private readonly Transitions _transitions;
        private readonly PlayerManager _playerManager;

        /// <summary>
        /// Ingredient for each box, at the same index as _boxes and _settings.Boxes.
        /// </summary>
        private Ingredient[] _ingredientsList;
        private PlayerJson _player;
        /// <summary>
        /// _selected is the index of the last opened box, -1 before any; _index holds the box a
        /// dublon purchase is for, read by the purchase callbacks.
        /// </summary>
        private int _selected, _index;
        /// <summary>
        /// Lets Initialize build boxes only on the first Show of this manager.
        /// </summary>
        private bool _isInitialize;

        public BoxesWindowManager(LoadLevelManager.LevelManager levelManager, Items db, BoxesWindowView view,
            Settings settings, BoxView prefab, AdvertiseShow advertise, IDataService service, AnalyticsManager analitics,
            Dublons.Signals.DublonSignals dublonSignals, Transitions transitions, PlayerManager playerManager,
            Statistics.StatisticsManager statisticsManager) : base(view)
        {
            _levelManager = levelManager;
            _db = db;
            _view = view;
            _settings = settings;
            _prefab = prefab;
            _advertise = advertise;
            _service = service;
            _analitics = analitics;
            _statisticsManager = statisticsManager;
            _dublonSignals = dublonSignals;
            _transitions = transitions;
            _playerManager = playerManager;
        }

        /// <summary>
        /// Reads _player, which Show loads, so Show must run first.
        /// </summary>
        public override void Listen()
        {
            _view.Listen(OnRestart, OnBank);
            _view.SetPlayerDublon(_player.Dublon);
            _view.SetDublonsVisible();

            foreach (var box in _boxes)
            {
                box.Listen(OnClick, null);
            }
        }

        public override void Unlisten()
        {
            foreach (var box in _boxes)
            {
                box.Unlisten();
            }
            
            base.Unlisten();
        }

        public override void Show()
        {
            // The player record is loaded before Initialize, which writes its SavedItems.
            _player = _playerManager.GetPlayerJson();
            Initialize();
            base.Show();
        }

        private void Initialize()
        {
            if (_isInitialize) return;

            var i = 0;
            _selected = -1;
            // Cells are read from the stored Player.Data object, while saved items are written
            // into _player from the player manager.
            var playerData = _service.GetObject<PlayerJson>("Player.Data");
            var cells = new Cells();
            
            // Merges the cells of all containers into one list, then drops cells whose U is empty.
            foreach (Storage t in playerData.Containers)
            {
                cells.AddRange(t.C);
            }

            var nonEmptyCells = cells.Cells.FindAll((cell) => cell.U != string.Empty);
            cells.Cells = nonEmptyCells.ToList();
            _player.SavedItems = new List<Ingredient>();
            
            // A Hook or WoodenHammer anywhere in the containers is kept as one saved item,
            // whatever quantity its cell held.
            if (cells.Cells.Any(f => f.U == "Hook"))
            {
                _player.SavedItems.Add(new Ingredient() { Thing = new ThingType("Hook"), Amount = 1 });
            }
            if ( cells.Cells.Any(f => f.U == "WoodenHammer"))
            {
                _player.SavedItems.Add(new Ingredient() { Thing = new ThingType("WoodenHammer"), Amount = 1 });
            }
            
            _ingredientsList = new Ingredient[_settings.Boxes.Length];

            // Boxes are built in configuration order, so index i matches _settings.Boxes[i] and
            // _ingredientsList[i].
            foreach (var b in _settings.Boxes)
            {
                var box = _view.Create(_prefab);
                Ingredient ingredient = null;
                
                switch (b.Kind)
                {
                    case BoxKind.Free:
                        // проверяем количество предметов в вещах, в коробках игрока
                        if (cells.Cells.Count > 1 && cells.Cells.Any(c => c.U != "Hook"))
                        {
                            // The inventory draw removes the chosen cell, so several Free boxes
                            // get different cells. Once fewer than two cells remain, or only
                            // Hooks, later Free boxes fall back to the configured pool.
                            ingredient = GetRandomItemInInventory(cells);
                        }
                        // если его нет, значит у игрока первый раз (или только одна вещь из расчески)
                        else
                        {
                            ingredient = GetRandomItem(new Cells(_settings.Ingredients));
                        }
                        break;
                    
                    case BoxKind.Video:
                    case BoxKind.Dublon:
                        // Video and Dublon boxes roll fresh amounts for their reward list and pick
                        // one entry from it.
                        var newCells = new Cells(b.SetIngredients());
                        ingredient = GetRandomItem(newCells);
                        break;
                    
                    default:
                        throw new Exception($"Does not exist box kind {b.Kind.ToString()}");
                }

                // Looks up the item definition, whose icon the box displays.
                ingredient.Item = _db.Get(ingredient.Thing);

                _ingredientsList[i] = ingredient;

                // это визуальная часть: установка позиций, размеров и подстановка ресурсов в коробку
                box.Set(i, b.Kind, b.Cost, ingredient.Item.Icon, ingredient.Amount.ToString());
                
                // если интернета нет, коробка дублонов ставится, а когда не готово видео, коробка дублонов ставится
                if (b.Kind == BoxKind.Video)
                {
                    if (_advertise.NoInternet() || !_advertise.IsVideoReady())
                    {
                        // The box keeps the cost passed to Set above, so as a Dublon box it
                        // charges b.Cost.
                        box.Kind = BoxKind.Dublon;
                    }
                }

                _boxes.Add(box);
                i++;
                // Boxes start hidden and are revealed by the delayed calls below.
                box.gameObject.SetActive(false);
            }

            _view.SetButtons(_boxes, OnClick);
            // Reveal times start at 1 second and step by 0.2, so three boxes appear at 1.0, 1.2
            // and 1.4 seconds.
            var delay = 1f;

            foreach (var box in _boxes)
            {
                DOVirtual.DelayedCall(delay, () => box.gameObject.SetActive(true));
                delay += 0.2f;
            }
            
            // On a new game, the stored player and builder data are deleted; this happens after
            // they were read for the boxes above.
            if (_player.RespawnType == RespawnType.NewGame)
            {
                _service.Delete("Player.Data");
                _service.Delete("Builder.Data");
            }

            _isInitialize = true;
        }

        /// <summary>
        /// Removes the chosen cell, so later Free boxes cannot draw it again. The loop never ends
        /// if every cell holds Hook, so the caller passes cells with something else too.
        /// </summary>
        private Ingredient GetRandomItemInInventory(Cells cells)
        {
            Cell ingredient;
            int index;
            do
            {
                var random = Random.Range(0, cells.Cells.Count);
                ingredient = cells.Cells[random];
                index = random;
            } while (ingredient.U == "Hook");

            cells.Cells.RemoveAt(index);
            return new Ingredient() { Thing = new ThingType(ingredient.U), Amount = ingredient.Q};
        }
        
        /// <summary>
        /// Unlike the inventory draw, this leaves the list untouched, so repeated calls can return
        /// the same entry. It redraws until a non-Hook entry comes up, so the list needs at least
        /// one.
        /// </summary>
        private Ingredient GetRandomItem(Cells cells)
        {
            Cell ingredient;

            do
            {
                var random = Random.Range(0, cells.Cells.Count);
                ingredient = cells.Cells[random];
            } while (ingredient.U == "Hook");

            return new Ingredient() { Thing = new ThingType(ingredient.U), Amount = ingredient.Q};
        }

        /// <summary>
        /// With _selected at -1 only box 0 opens. After it opens, _selected is 0, so a click on box
        /// 1 opens it while a click on box 2 just plays the lock feedback.
        /// </summary>
        private void OnClick(int index)
        {
            // если это следующей в пределах видимых, то мы можем его окрыть, если нет, заблокрован нопка на определенное время

            if (index == _selected + 1)
            {
                switch (_boxes[index].Kind)
                {
                    case BoxKind.Free:
                        OpenFreeBox(index);
                        break;
                    
                    case BoxKind.Video:
                        OpenVideoBox(index);
                        break;
                    
                    case BoxKind.Dublon:
                        OpenDublonBox(index);
                        break;
                    
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                
                // Analytics fire once per box place, even if the same box is clicked again after a
                // failed video or a short balance.
                if (!_analyticsEvent.Contains(index))
                {
                    var data = new Dictionary<string, object>
                    {
                        {"BoxType", _boxes[index].Kind.ToString()},
                        {"BoxPlace", index.ToString()},
                    };
                    _analitics.Event("GameOver.Boxes", data);
                    _analyticsEvent.Add(index);
                }
            }
            else
            {
                _boxes[index].Locked();
            }
        }

        /// <summary>
        /// A Free box opens at once and switches the button to the next box's configured cost.
        /// </summary>
        private void OpenFreeBox(int index)
        {
            _selected = index;
            _boxes[index].Open();
            _view.RefreshButton(index, _settings.Boxes[index + 1].Cost);
            _player.SavedItems.Add(_ingredientsList[index]);
        }

        private void OpenDublonBox(int index)
        {
            _index = index;
            // The purchase result arrives through callbacks, so the box index is kept in _index
            // for them.
            _dublonSignals.DublonSubtract.Fire(_boxes[index].Cost, OnEnoughDublons, OnNotEnough);
            _view.SetPlayerDublon(_player.Dublon);
        }

        private void OnNotEnough()
        {
            _boxes[_index].Locked();
            _view.ShakeButton(_index);
        }

        private void OnEnoughDublons()
        {
            _selected = _index;
            _player.SavedItems.Add(_ingredientsList[_selected]);
            
            _boxes[_index].Open();

            // The last box has no next cost, so its button shows 0 and the arrow is hidden.
            if (_index == _settings.Boxes.Length - 1)
            {
                _view.HideArrow();
                _view.RefreshButton(_index, 0);
            }
            else
            {
                _view.RefreshButton(_index, _settings.Boxes[_index + 1].Cost);
            }
        }

        /// <summary>
        /// _selected moves to this box before the video plays. OnCompleteVideo reads it, and
        /// CreateDublonButton moves it back when no video can be shown.
        /// </summary>
        private void OpenVideoBox(int index)
        {
            _selected = index;
            var box = _boxes[index];

            if (_advertise.IsVideoReady())
            {
                _advertise.ShowVideo("deathbox", x => { OnCompleteVideo(x, box); });
            }
            else
            {
                CreateDublonButton();
            }
        }

        private void OnComplete()
        {
            _view.AddButton();
        }

        /// <summary>
        /// Any non-Failed result opens the box, shows the next box's cost and saves the ingredient.
        /// Each step first checks that _selected is a valid index, and the cost refresh also needs
        /// a following box.
        /// </summary>
        private void OnCompleteVideo(Advertising.Enums.Result result, BoxView box)
        {
            box.IsLoading(false);
            
            if (result != Advertising.Enums.Result.Failed)
            {
                if (_selected >= 0 && _selected < _boxes.Count)
                {
                    _boxes[_selected].Open();
                }

                if (_selected >= 0 && _selected < _boxes.Count - 1)
                {
                    _view.RefreshButton(_selected, _settings.Boxes[_selected + 1].Cost);
                }

                if (_selected >= 0 && _selected < _boxes.Count)
                {
                    _player.SavedItems.Add(_ingredientsList[_selected]);
                }
            }
            else
            {
                _boxes[_selected].Locked();
                CreateDublonButton();
            }
        }

        /// <summary>
        /// Turns the current box into a Dublon box at its configured cost and steps _selected back
        /// one, so OnClick accepts this index again. For example, a failed video on box 1 leaves
        /// _selected at 0, and the next click on box 1 goes to OpenDublonBox.
        /// </summary>
        private void CreateDublonButton()
        {
            _boxes[_selected].Kind = BoxKind.Dublon;
            _boxes[_selected].Cost = _settings.Boxes[_selected].Cost;
            _view.CreateDublonButton(_selected, _boxes[_selected].Cost);
            _selected--;
        }

        private void OnRestart()
        {
            // Saving comes first. Then the box buttons are unhooked and the banner hidden, and the
            // scene loads only once the window has finished hiding.
            SaveIngredients();
            Unlisten();
            _advertise.HideBanner();
            Hide(GoTo);
        }

        private void GoTo()
        {
            _levelManager.LoadScene("Game");
        }

        private void SaveIngredients()
        {
            // Reads the conversions counter and writes the same value back.
            var conversions = _service.GetInt("conversions");
            _service.SetInt("conversions", conversions);
            
            // Only when the Shark.buildDestroy statistic equals exactly 4 are the newbie bonus
            // ingredients added.
            if (_statisticsManager.Get("Shark.buildDestroy") == 4)
            {
                foreach (var ing in _settings.NewbieBonusIngredients)
                {
                    _player.SavedItems.Add(ing);
                }
            }
            
            // Stores _player, with every ingredient won, under Player.Data and persists it.
            _service.SetObject("Player.Data", _player);
            _service.Save();
        }
        
        private void OnBank()
        {
            // Opens the bank window with a fixed string argument.
            _transitions.Bank.Fire("aaa");
        }
    }
}
