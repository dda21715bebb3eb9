/*
 * Saves and restores the survival session: player vitals, position, world and play time, the built
 * raft, statistics and inventory. Save runs from Tick every 15 real-time seconds, on pause and
 * resume, on level unload and on quit. Load chooses between starting a new game, sending a dead
 * player to the GameOver scene, respawning, and restoring saved values. A new game resets quests,
 * tutorial and events, creates the player record, fills the starting backpack and belt, and builds
 * a 3x3 raft of thatch foundations. Save writes into _playerJson, which Load sets through Create,
 * the player manager or a respawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Signals;
using Construct;
using Construct.Model;
using DG.Tweening;
using Installers;
using LoadLevelManager;
using LoadLevelManager.Signals;
using Observer;
using Observer.Interfaces;
using Other;
using Quests;
using Save.Models;
using Containers.Controllers;
using static Containers.Models.Storage;
using InteractableTutorial;
using Statistics;
using Statistics.Models;
using Statistics.Signals;
using Survival.MapEvents;
using Survival.Models;
using Survival.Signals;
using Survival.Views;
using Things.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Object = UnityEngine.Object;

namespace Survival.Controllers
{
    public class SaveGameManager : ITickable
    {
        /// <summary>
        /// Save and Loading handle the player's position only while the active scene has this name.
        /// </summary>
        private const string SurvivalSceneName = "Game";

        private readonly ContainersFactory _containers;
        private readonly Builder _builder;
        private readonly IDataService _dataService;
        private readonly Constructions _constructions;
        private readonly PlayerManager _playerManager;

        /// <summary>
        /// Real-time seconds at the last save, which Tick compares against. The constructor sets
        /// it, so the first autosave comes one period after construction.
        /// </summary>
        private double _previous;
        private PlayerJson _playerJson;
        private Action _stepDone;

        private readonly StartIngridients _startIngredients;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly StatisticsInc _statisticsInc;
        private readonly StatisticsManager _statisticsManager;
        private readonly QuestManager _questManager;
        private readonly TutorialManager _tutorial;
        private readonly InteractableTutorialManager _interactable;
        private readonly TutorialStepDone _tutorialStepDone;
        private readonly LevelManager _levelManager;
        private readonly ObserverManager _observerManager;
        private readonly WorldTimeManager _worldTimeManager;
        private readonly UnloadLevel _unLoadLevel;
        private readonly MapEventsManager _eventsManager;
        private readonly Items _items;
        private readonly Pause _pause;
        private readonly ProcessesManager _processesManager;
        /// <summary>
        /// Observers looked up by name in the constructor. Save copies their current values into
        /// the player record.
        /// </summary>
        private Observer.Interfaces.IObserver<float> _worldTime;
        private Observer.Interfaces.IObserver<float> _totalPlayerTime;
        /// <summary>
        /// The backpack container, assigned only by LoadSavedItems. LoadTutorialItems relies on
        /// that method having run first.
        /// </summary>
        private CellContainer _inventory;
        private readonly Status _health;
        private readonly Status _hunger;
        private readonly Status _thirst;

        public SaveGameManager (
            ContainersFactory containers,
            Builder builder,
            IDataService dataService,
            Constructions constructions,
            List<Status> stats,
            StartIngridients startIngredients,
            StatisticsAdd statisticsAdd,
            StatisticsInc statisticsInc,
            StatisticsManager statisticsManager,
            QuestManager questManager,
            TutorialManager tutorial,
            InteractableTutorialManager interactable,
            TutorialStepDone tutorialStepDone,
            LevelManager levelManager,
            ObserverManager observerManager,
            WorldTimeManager worldTimeManager,
            PlayerManager playerManager,
            UnloadLevel unLoadLevel,
            MapEventsManager eventsManager,
            Items items,
            Pause pause,
            ProcessesManager processesManager)
        {
            _containers = containers;
            _builder = builder;
            _dataService = dataService;
            _constructions = constructions;
            _startIngredients = startIngredients;
            _previous = Time.realtimeSinceStartup;
            _statisticsAdd = statisticsAdd;
            _statisticsInc = statisticsInc;
            _statisticsManager = statisticsManager;
            _questManager = questManager;
            _tutorial = tutorial;
            _interactable = interactable;
            _tutorialStepDone = tutorialStepDone;
            _levelManager = levelManager;
            _observerManager = observerManager;
            _worldTimeManager = worldTimeManager;
            _playerManager = playerManager;
            _unLoadLevel = unLoadLevel;
            _eventsManager = eventsManager;
            _items = items;
            _pause = pause;
            _processesManager = processesManager;
            // A static event holds this delegate. Dispose removes it so that a quit after unload
            // does not save through this instance.
            SurvivalInstaller.OnQuit += SurvivalInstallerOnOnQuit;
            _worldTime = _observerManager.GetObserver<float>("WorldTime");
            _totalPlayerTime = _observerManager.GetObserver<float>("TotalPlayerTime");
            _unLoadLevel.Listen(Dispose);
            _pause.Listen(OnPause);
            // First throws if the injected stats list has no status with one of these uids, so
            // Health, Hunger and Thirst must all be bound.
            _health = stats.First(x => x.Uid == "Health");
            _hunger = stats.First(x => x.Uid == "Hunger");
            _thirst = stats.First(x => x.Uid == "Thirst");
        }

        private void OnPause(bool paus)
        {
            // Both pausing and resuming save at once, without counting an unplayed period of
            // game time.
            Save();
        }

        private void Dispose()
        {
            Save();
            // Unlistening after the save stops a second unload or the quit from saving again
            // through this instance.
            _unLoadLevel.Unlisten(Dispose);
            SurvivalInstaller.OnQuit -= SurvivalInstallerOnOnQuit;
        }

        private void SurvivalInstallerOnOnQuit()
        {
            Save();
        }

        public PlayerJson GetPlayer()
        {
            return _playerJson;
        }

        /// <summary>
        /// Autosave interval in real-time seconds. It is also the amount added to the game-time
        /// statistic on each autosave.
        /// </summary>
        private const int PeriodAutonomousSave = 15;

        public void Save() {
            Debug.Log("Save");
            // The timer restarts first, so a save that stops early also waits a full period.
            _previous = Time.realtimeSinceStartup;
            _builder.Save();
            // In the game scene the raft and player position are saved as well. Without a Movement
            // object, Save returns here, before any vitals, times or statistics are written.
            if (SceneManager.GetActiveScene().name == SurvivalSceneName)
                {
                    var movement = Object.FindObjectOfType<Movement>();
                    if (movement == null)
                        return;
                    if (_tutorial.GetJson().IsTutorialDone)
                        _builder.SaveTutorial();
                    // The stored position is not the player's current transform. It is a free
                    // section the builder finds for Air.Ground and Air.Center, raised by one unit.
                    _playerJson.Position = _builder.GetFreeSectionAir(Air.Ground, Air.Center) + Vector3.up;
            }
            _playerJson.Health = _health.Value;
            _playerJson.Hunger = _hunger.Value;
            _playerJson.Thirst = _thirst.Value;
            _playerJson.HealthStep = _health.CurrentAlertStep;
            _playerJson.HungerStep = _hunger.CurrentAlertStep;
            _playerJson.ThirstStep = _thirst.CurrentAlertStep;
            _playerJson.HungerTimer = _hunger.Timer;
            _playerJson.ThirstTimer = _thirst.Timer;
            _playerJson.CurrentWorldTime = _worldTime.Value;
            _playerJson.TotalPlayerTime = _totalPlayerTime.Value;
            _playerManager.Save();
            _statisticsManager.SaveLocal();
            // Records the application version that wrote this save.
            _dataService.SetString("Save.Version", Application.version);
        }
        public void Load()
        {
            // New player: Create builds the record, items and raft. When the tutorial is already
            // done, the tutorial build is loaded and the spear and rod are added. The fresh state
            // is then saved straight away.
            if (_playerManager.IsNewPlayer)
            {
                Create();
                if (_tutorial.GetJson().IsTutorialDone)
                {
                    _builder.LoadTutorial();
                    LoadTutorialItems();
                }
                Save();
                return;
            }

            _playerJson = _playerManager.GetPlayerJson();
            // Dead player: RespawnType None ends the load in the GameOver scene without setting
            // world time. Any other type respawns.
            if (_playerJson.IsDie)
            {
                switch (_playerJson.RespawnType)
                {
                    case RespawnType.None:
                        _questManager.Load();
                        _levelManager.LoadScene("GameOver");
                        return;
                    default:
                        Respawn(); break;
                }
            }
            else
            {
                Loading();
            }
            // Reached after a respawn or a normal load; restores world time from the record.
            _worldTimeManager.SetTime(_playerJson);
        }

        private void LoadTutorialItems()
        {
            // Each tool goes into whichever backpack cell is the first empty one at the moment of
            // that call.
            _inventory.Put(_inventory.FindFirstEmpty(), _items.Get("WoodenSpear").Uid, 1);
            _inventory.Put(_inventory.FindFirstEmpty(), _items.Get("Fishingrod").Uid, 1);
        }

        private void Loading()
        {
            _statisticsInc.Fire("player.gameLaunch");
            // игрок позиция
            if (SceneManager.GetActiveScene().name == SurvivalSceneName)
            {
                var player = Object.FindObjectOfType<Movement>();
                // Needs a Movement object in the scene, whereas Save skips the position when there
                // is none.
                player.transform.position = _playerJson.Position;
            }
            SetValues();
            LoadManagers();
        }

        private void LoadManagers()
        {
            _questManager.Load();
            _tutorial.Load();
             _builder.Load();
            _interactable.Load();
        }

        private void SetValues()
        {
            _health.SetValue(_playerJson.Health);
            _hunger.SetValue(_playerJson.Hunger);
            _thirst.SetValue(_playerJson.Thirst);
            _health.CurrentAlertStep = _playerJson.HealthStep;
            _hunger.CurrentAlertStep = _playerJson.HungerStep;
            _thirst.CurrentAlertStep = _playerJson.ThirstStep;
            // A stored timer of zero or less counts as unset, so the full period is used. For
            // example, HungerTimer 0 with Period 60 starts at 60, while HungerTimer 12 resumes at
            // 12.
            _hunger.Timer = _playerJson.HungerTimer > 0 ? _playerJson.HungerTimer : _hunger.Period;
            _thirst.Timer = _playerJson.ThirstTimer > 0 ? _playerJson.ThirstTimer : _thirst.Period;
        }

        /// <summary>
        /// Respawn restores full vitals and timers. Video also refills the backpack and belt and
        /// adds the tutorial tools, and NewGame clears running processes. IsDie and RespawnType are
        /// cleared before the final Save, so the next Load does not respawn again.
        /// </summary>
        private void Respawn()
        {
            _health.SetValue(_health.Maximum);
            _hunger.SetValue(_hunger.Maximum);
            _thirst.SetValue(_thirst.Maximum);
            _thirst.Timer = _thirst.Period;
            _hunger.Timer = _hunger.Period;
            if (_playerJson.RespawnType == RespawnType.Video)
            {
                LoadSavedItems();
                LoadTutorialItems();
            }

            if (_playerJson.RespawnType == RespawnType.NewGame)
            {
                _processesManager.RemoveAllProcesses();
            }

            _playerJson.IsDie = false;
            _playerJson.RespawnType = RespawnType.None;
            _builder.Load();
            _questManager.Load();
            _tutorial.Load();
            _interactable.Load();
            var player = Object.FindObjectOfType<Movement>();
            // The player is placed at the same free section that Save stores as the position.
            player.transform.position = _builder.GetFreeSectionAir(Air.Ground, Air.Center) + Vector3.up;
            _statisticsInc.Fire("player.gameLaunch");
            Save();
        }

        private void LoadSavedItems()
        {
            // Both containers are requested from the factory with fixed sizes: 5 belt cells and 20
            // backpack cells.
            var belt = _containers.Cell(new Settings { Uid = "Belt", Size = 5 });
            _inventory = _containers.Cell(new Settings { Uid = "Backpack", Size = 20 });
            // Index of the first empty backpack cell; stays 0 when none is empty. Each item below
            // goes into the next empty cell from it; past the last cell it is not put.
            int i = 0;
            for (int index = 0; index < _inventory.Storage.Cells.Length; index++)
            {
                var cell = _inventory.Storage.Cells[index];
                if (cell.Thing == null)
                {
                    i = index;
                    break;
                }
            }
            // Starting backpack items fill empty cells in turn. For example, with cells 0 and 1
            // full and 2 empty, the first item goes to 2 and the next to 3 if that cell is empty.
            foreach (var ingredient in _startIngredients.Backpack)
            {
                while (i < _inventory.Storage.Cells.Length && _inventory.Storage.Cells[i].Thing != null) i++;
                _inventory.Put(i++, ingredient.Thing, ingredient.Amount);
            }
            for (int index = 0; index < _startIngredients.Belt.Length; index++)
            {
                Ingredient ingredient = _startIngredients.Belt[index];
                // Each belt item goes into the cell matching its index in the start list.
                belt.Put(index, ingredient.Thing, ingredient.Amount);
            }
            // The record's saved-items list is reset, while the stored items are put straight into
            // the backpack.
            _playerJson.SavedItems = new List<Ingredient>();
            // Reads the stored record under "Player.Data". With none, Level, Name and Dublon keep
            // their current values.
            var data = _dataService.GetObject<PlayerJson>("Player.Data");
            if (data == null)
                return;
            if (data.SavedItems != null)
            {
                _playerJson.Level = data.Level;
                _playerJson.Name = data.Name;
                foreach (var ingredient in data.SavedItems)
                {
                    // Items on the UnnecessaryThing list are skipped, and each kept item is
                    // recreated as a fresh ThingType from its uid.
                    if (UnnecessaryThing(ingredient.Thing.Uid)) continue;
                    while (i < _inventory.Storage.Cells.Length && _inventory.Storage.Cells[i].Thing != null) i++;
                    _inventory.Put(i++, new ThingType(ingredient.Thing.Uid), ingredient.Amount);
                }
            }
            // Dublon is copied from the stored record even when that record has no saved items.
            _playerJson.Dublon = data == null ? 0 : data.Dublon;
        }

        bool UnnecessaryThing (string uid)
        {
            // Exact, case-sensitive match against this fixed list of uids.
            var unnecessaryThings = new[] {"PumpkinSeed", "Candle", "Pumpkin", "ChristmasToyStar", "ChristmasToyRed", "ChristmasToyYellow", "ChristmasToyBlue", "TreeCone", "Garland"};
            foreach (var thing in unnecessaryThings)
            {
                if (thing == uid) 
                    return true;
            }
            return false;
        }

        public void Tick()
        {
            // Saves only once more than 15 real-time seconds have passed since the last save: at
            // 15.0 s it waits, at 15.1 s it saves. Any save, including one on pause, restarts this
            // count.
            if (Time.realtimeSinceStartup - _previous <= PeriodAutonomousSave) return;
            // Adds exactly the period, not the measured elapsed time, to the game-time statistic.
            _statisticsAdd.Fire("player.gameTime", PeriodAutonomousSave);

            Save();
        }


        #region starting raft

        private void CreateThatchFoundation(Construction foundation, int xPos, int zPos)
        {
            // Grid cells are two apart and offset by 15, so xPos 0, 1, 2 give X 15, 17, 19.
            // Position uses the raw indices.
            _builder.Create(new Section
                {
                    Uid = Guid.NewGuid().ToString(),
                    Element = foundation.Uid,
                    X = 15 + 2 * xPos,
                    Y = 15 + 2 * zPos,
                    Z = 0,
                    Position = new Vector3(xPos, 0, zPos),
                    Orientation = Air.Ground
                },
                foundation);
        }

        private void CreateStartingRaft()
        {
            var construction = _constructions.Find("ThatchFoundation");

            _builder.Load();
            // i runs along x and j along z, giving nine foundation sections from (0,0) to (2,2).
            for (int i = 0; i < 3; i++)
            for (int j = 0; j < 3; j++)
                CreateThatchFoundation(construction, i, j);
        }

        #endregion

        /// <summary>
        /// Resets the interactable tutorial, map events, local statistics and quests. It then
        /// builds a full-vitals player record, the starting items, the world time and the starting
        /// raft.
        /// </summary>
        private void Create()
        {
            _interactable.Clear();
            _eventsManager.Clear();
            _statisticsManager.ClearLocal();
            _questManager.Clear();
            _tutorial.Load();
            _playerJson = _playerManager.Create();
            _playerJson.Health = _health.Maximum;
            _playerJson.Hunger = _hunger.Maximum;
            _playerJson.Thirst = _thirst.Maximum;
            _playerJson.HealthStep = 0;
            _playerJson.HungerStep = 0;
            _playerJson.ThirstStep = 0;
            _hunger.Timer = _hunger.Period;
            _thirst.Timer = _thirst.Period;
            // LoadSavedItems writes into _playerJson, so it must follow the record's creation.
            LoadSavedItems();
            _worldTimeManager.SetTime(_playerJson);
            CreateStartingRaft();
            
            var launch  = _statisticsManager.Get("player.gameLaunch");

            // First launch ever, with no local count and no global entry, grants 100 Dublon,
            // overriding any value taken from the stored record.
            if (launch == 0 && _statisticsManager.GetGlobalEntry("player.gameLaunch") == null)
            {
                _playerJson.Dublon = 100;
                var statistick  = _statisticsManager.GetGlobalEntry("player.gameLaunch");
                // No launch counted yet: half a second in, the "Look" step starts the tutorial chain.
                if (statistick == null || statistick.Count == 0)
                {
                    
                    DOVirtual.DelayedCall(0.5f, delegate
                    {
                        _tutorialStepDone.Fire("Look");
                    });
                }
            }
            // The launch is counted only after the check, so the first-launch branch sees the
            // count from before this launch.
            _statisticsInc.Fire("player.gameLaunch");
        }
    }
}
