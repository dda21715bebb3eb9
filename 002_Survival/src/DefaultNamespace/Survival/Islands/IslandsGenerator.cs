/*
 * Keeps the list of island managers for the survival map. It builds that list from saved island
 * models or from fresh islands, and writes it back under ISLANDS_SAVE_KEY after changes and on
 * pause. The constructor subscribes to the tutorial quest start and finish signals, the pause
 * signal and the end-game timer signal. It then loads saved islands for a returning player and,
 * when the list is still empty and the tutorial is done, creates the starting set. Tutorial quests
 * drive a separate path that builds the tutorial island, marks, starts or removes the first
 * island, or clears everything. Islands created unavailable get a game timer, and when that timer
 * ends the island becomes available again.
 */
using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Signals;
using Acme.Utils;
using ModestTree;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Islands
{
    public class IslandsGenerator
    {
        /// <summary>
        /// Storage key shared with SpawingObjectsManagerForIsland, which deletes the whole saved
        /// list when an island's containers can't be built.
        /// </summary>
        public static string ISLANDS_SAVE_KEY = "islands.save.copy";
        /// <summary>
        /// Passed to GameTimer.Start for islands created unavailable; OnEndWaitingTimer makes such
        /// an island available when its timer ends.
        /// </summary>
        private const int TIME_ENABLE_ISLAND = 3600;
        private readonly IslandsFabric _fabric;
        private readonly IDataService _dataService;
        private readonly Pause _pause;
        private readonly GameTimer _gameTimer;
        private readonly global::Survival.Controllers.PlayerManager _player;
        private readonly global::Survival.Signals.TutorialQuestStart _tutorialStart;
        private readonly Statistics.Signals.StatisticsInc _statisticsInc;
        private readonly global::Survival.Controllers.MovementController _movement;
        private readonly Quests.Signals.QuestSignals _questSignals;
        private readonly Quests.TutorialManager _tutorialManager;
        private readonly Installers.EndGameTimer _endGameTimer;

        /// <summary>
        /// Number of archipelago-1 islands CreateStartIslands makes before it adds one island in
        /// archipelago 2.
        /// </summary>
        public int NumberStartIslands = 3;
        /// <summary>
        /// Highest island number handed out per archipelago, indexed by archipelago number, so
        /// valid archipelagos are 0 to 2. Load raises each slot to the largest saved number and
        /// nothing lowers it, so islands created after DestroyAllIslands keep counting up.
        /// </summary>
        private int[] _lastIsland = new int[3];

        /// <summary>
        /// Set once the Tutorial38_ReturnToRaft quest is done; from then on CreateTutorialIslands
        /// only saves, so a saved tutorial index no longer brings the tutorial island back on load.
        /// </summary>
        private bool _stopCreateTutorialIslands = false;

        /// <summary>
        /// Serializable wrapper stored under ISLANDS_SAVE_KEY; Save fills it from each manager's
        /// model and Load reads it back.
        /// </summary>
        [Serializable]
        public class IslandModels
        {
            public List<IslandModel> Models = new List<IslandModel>();
        }

        private List<IslandManager> _islandManagers = new List<IslandManager>();

        public List<IslandManager> IslandManagers
        {
            get => _islandManagers;
            set => _islandManagers = value;
        }

        public IslandsGenerator(IslandsFabric fabric,
                                IDataService dataService,
                                Pause pause,
                                GameTimer gameTimer,
                                global::Survival.Controllers.PlayerManager player,
                                global::Survival.Signals.TutorialQuestStart tutorialStart,
                                Statistics.Signals.StatisticsInc statisticsInc,
                                global::Survival.Controllers.MovementController movement,
                                Quests.TutorialManager tutorialManager,
                                Quests.Signals.QuestSignals questSignals,
                                Installers.EndGameTimer endGameTimer)
        {
            _fabric = fabric;
            _dataService = dataService;
            _pause = pause;
            _gameTimer = gameTimer;
            _player = player;
            _tutorialStart = tutorialStart;
            _statisticsInc = statisticsInc;
            _movement = movement;
            _questSignals = questSignals;
            _tutorialManager = tutorialManager;
            _endGameTimer = endGameTimer;

            _tutorialStart.Listen(OnQuestStart);
            _questSignals.Done.Listen(OnQuestDone);
            _pause.Listen(OnPause);
            _endGameTimer.Listen(OnEndWaitingTimer);

            // Load runs before the emptiness check below, so saved islands keep the default start
            // set from being created. A new player skips loading, and start islands then come from
            // this check or from the Tutorial08 quest finishing.
            if (!_player.IsNewPlayer)
            {
                Load();
            }

            if (_islandManagers.IsEmpty() && _tutorialManager.TutorDone())
            {
                CreateStartIslands();
            }
        }

        /// <summary>
        /// Finds the island whose model holds this timer id, resets its TimerId to 0 (no pending
        /// timer), makes it available and saves. Timer ids that belong to no island are ignored.
        /// </summary>
        private void OnEndWaitingTimer(int timerId)
        {
            var manager = IslandManagers.Find(m => m.GetModel().TimerId == timerId);
            if (manager == null)
            {
                return;
            }
            var model = manager.GetModel();
            Debug.Log("timerEND id = " + timerId);
            model.TimerId = 0;
            manager.SetAvailable(true);
            Save();
        }
        private void DestroyAllIslands()
        {
            foreach (var manager in _islandManagers)
            {
                manager.DestroyIsland();
            }
            _islandManagers.Clear();
            Save();
        }
        /// <summary>
        /// Replaces every island with a fresh start set, all available. Numbers continue from
        /// _lastIsland: with archipelago 1 at 5, the three new islands there get numbers 6, 7 and
        /// 8, and the archipelago-2 island gets that counter plus one.
        /// </summary>
        private void CreateStartIslands()
        {
            DestroyAllIslands();
            for (var i = 0; i < NumberStartIslands; i++)
            {
                CreateIsland(1, true);
            }
            CreateIsland(2, true);
            
            Save();
        }
        /// <summary>
        /// Adds the fabric's tutorial island unless the raft quest is already done; it saves either
        /// way.
        /// </summary>
        private void CreateTutorialIslands()
        {
            if (!_stopCreateTutorialIslands)
            {
                var island = _fabric.CreateTutorialIsland();
                _islandManagers.Add(island);
            }

            Save();
        }

        /// <summary>
        /// Adds one island with the next number in the given archipelago. An unavailable island
        /// gets a new game timer, and the timer id is stored on its model so OnEndWaitingTimer can
        /// find it. The caller decides when to save.
        /// </summary>
        public void CreateIsland(int archipelago, bool available)
        {
            _lastIsland[archipelago] += 1;

            var index = new Index(archipelago, _lastIsland[archipelago]);
            _islandManagers.Add(_fabric.CreateIsland(index, available));

            if (!available)
            {
                var id = _gameTimer.Start(TIME_ENABLE_ISLAND);
                _islandManagers[_islandManagers.Count - 1].GetModel().TimerId = id;
            }
        }

        /// <summary>
        /// Rebuilds island managers from the saved models and returns whether any manager exists
        /// afterwards. It returns false without changes when nothing is saved, and it adds to the
        /// current list rather than replacing it.
        /// </summary>
        public bool Load()
        {
            if (!_dataService.Has(ISLANDS_SAVE_KEY))
            {
                return false;
            }

            var models = _dataService.GetObject<IslandModels>(ISLANDS_SAVE_KEY);

            foreach (var model in models.Models)
            {
                var index = model.Index;

                // Keeps the per-archipelago counter at the highest saved number so new islands
                // don't reuse a saved index.
                if (_lastIsland[index.Arcipelago] < index.Island)
                {
                    _lastIsland[index.Arcipelago] = index.Island;
                }

                // A tutorial index isn't restored from its model; the fabric builds a new tutorial
                // island instead.
                if (index.IsTutorial())
                {
                    CreateTutorialIslands();
                }
                else
                {
                    // Container entries whose prefab is missing are dropped, and an island left
                    // with no containers is not recreated.
                    model
                       .Containers
                       .RemoveAll(x => x.Container == null);

                    if (model.Containers.Count != 0)
                    {
                        _islandManagers.Add(_fabric.CreateFromModel(model));
                    }
                }
            }

            // Only models that still have containers count toward the target of four islands
            // below.
            models
               .Models
               .RemoveAll(x => x.Containers.Count == 0);

            // Tops the map up to four islands with new available archipelago-1 islands. The bound
            // is read on each pass, but models.Models doesn't change inside the loop, so with one
            // kept model three islands are added, and with four or more none are.
            for (var i = 0; i < 4 - models.Models.Count; i++)
            {
                CreateIsland(1, true);
            }

            return !_islandManagers.IsEmpty();
        }

        /// <summary>
        /// Tutorial38_ReturnToRaft finishing stops further tutorial islands; Tutorial08 finishing
        /// replaces everything with the start islands.
        /// </summary>
        private void OnQuestDone(string name)
        {
            Debug.Log("Quest done=" + name);

            if (name == "Tutorial38_ReturnToRaft")
            {
                _stopCreateTutorialIslands = true;
            }

            if (name == "Tutorial08")
            {
                CreateStartIslands();
            }
        }
        
        /// <summary>
        /// Tutorial35 to Tutorial37 create the tutorial island when the list is empty, Tutorial38
        /// puts a boat marker on the first island, and Tutorial08 clears all islands. Past the
        /// filter below, only Tutorial36, Tutorial37 and Tutorial38 continue, and only while the
        /// player is within 100 units of the world origin.
        /// </summary>
        private void OnQuestStart(string name)
        {
            if (name == "Tutorial35_NewIsland" || 
                name == "Tutorial36_IslandZombie" || 
                name == "Tutorial37_FindBoxes")
            {
                if (_islandManagers.IsEmpty())
                {
                    CreateTutorialIslands();
                }
            }

            if (name.Equals("Tutorial38_ReturnToRaft"))
            {
                _islandManagers[0].CreateBoatMarker();
            }

            if (name == "Tutorial08")
            {
                if (!_islandManagers.IsEmpty())
                {
                    DestroyAllIslands();
                }
            }

            if (name != "Tutorial35_NewIsland" && 
                name != "Tutorial36_IslandZombie" && 
                name != "Tutorial37_FindBoxes" && 
                name != "Tutorial38_ReturnToRaft")
            {
                return;
            }

            if (name == "Tutorial35_NewIsland" || name == "Tutorial33")
            {
                return;
            }

            // Farther than 100 units from the origin, the later steps are skipped, so the first
            // island is neither started nor removed.
            if (_movement.GetPosition().magnitude > 100)
            {
                return;
            }

            // Returning to the raft records a statistic and removes the first island in the list,
            // then saves.
            if (name == "Tutorial38_ReturnToRaft")
            {
                _statisticsInc.Fire("click.return.raft");
                if (_islandManagers.Count > 0)
                {
                    _islandManagers[0].DestroyIsland();
                    _islandManagers.RemoveAt(0);
                    Save();
                }

                return;
            }

            // Tutorial36 and Tutorial37 start the first island's scene.
            if (_islandManagers.Count > 0)
            {
                StartIsland(0);
            }
        }

        /// <summary>
        /// Serializes each manager's model in list order under ISLANDS_SAVE_KEY and writes the data
        /// service to storage, logging each island's uid and timer id.
        /// </summary>
        public void Save()
        {
            var models = new IslandModels();

            var log = "Save Islands Numbers !!!\n";
            foreach (var manager in _islandManagers )
            {
                log += " " + manager.GetModel().Index.GetUid() + "." + manager.GetModel().TimerId;
                models.Models.Add(manager.GetModel());
            }

            Debug.Log(log + "\n[archipelagoNumber.islandNumber.timerId]");

            _dataService.SetObject(ISLANDS_SAVE_KEY, models);
            _dataService.Save();
        }

        /// <summary>
        /// Only entering pause saves; resuming does nothing.
        /// </summary>
        private void OnPause(bool isPause)
        {
            if (isPause)
            {
                Save();
            }
        }

        /// <summary>
        /// Out-of-range indexes are ignored. All island markers are hidden before the chosen
        /// island's scene starts.
        /// </summary>
        public void StartIsland(int index)
        {
            if (index < 0 || index >= _islandManagers.Count)
            {
                return;
            }

            ShowMarkers(false);
            _islandManagers[index].StartScene();
        }

        public void ShowMarkers(bool show)
        {
            foreach (var manager in _islandManagers)
            {
                manager.ShowMarker(show);
            }
        }

    }
}
