/*
 * Creates a runtime instance for each station component placed in a scene. Each instance gets
 * storages and long entries from the factory, keyed by the template's container or entry key plus
 * the component Uid. In the scene named "Game" it also publishes a map marker whose click opens
 * the station, numbers markers that share a station name, and removes marker, instance and
 * containers when the component is disposed. Opening a station sets Current and opens the backpack
 * window with the station kind, unless paused, swimming or busy with an activity. Closing reports
 * to analytics how long the window stayed open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Containers;
using Containers.Controllers;
using Markers;
using Markers.Models;
using Observer;
using Observer.Interfaces;
using Save.Models;
using Survival.Components;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using Zenject;
using Object = System.Object;
using Statistics.Signals;
using LoadLevelManager.Signals;

namespace Survival.Controllers
{
    public class StationManager : IInitializable
    {
        /// <summary>
        /// Resolves the backpack window's open signal once, so opening a station only has to fire
        /// it with the station kind.
        /// </summary>
        public class Transitions
        {
            public readonly Acme.Gui.Signals.OpenSignal<BackpackManager, string> Backpack;

            [Inject]
            public Transitions(Acme.Gui.Controllers.WindowsController windows)
            {
                Backpack = windows.Window<BackpackManager, string>();
            }
        }

        public StationManager(Stations stations, ContainersFactory factory, OpenStation open, Transitions transitions,
            Acme.Analytics.AnalyticsManager analitics, ScreenStateChange screenState, BackpackClose backpackClose,
            Markers.Signals.ListenMarker listenMarker, Markers.Signals.UnlistenMarker unlistenMarker, Things.Models.Items itemsDb, Swimming onSwimming, CollectItems collectItems, StatisticsAdd statisticsAdd, InteractableInterface.Signals.UpdateInterfaceTree updateInterfaceTree, ObserverManager observerManager,
            ProcessesManager processesManager, EventMessage eventMessage, PlayerManager playerManager, Quests.TutorialManager tutorialManager, Acme.Gui.Signals.Pause pause, AddItem addItem, UnloadLevel unloadLevel)
        {
            _stations = stations;
            _factory = factory;
            _transitions = transitions;
            _analitics = analitics;
            _screenState = screenState;
            _backpackClose = backpackClose;
            _listenMarker = listenMarker;
            _unlistenMarker = unlistenMarker;
            _itemsDb = itemsDb;
            _collectItems = collectItems;
            _statisticsAdd = statisticsAdd;
            _updateInterfaceTree = updateInterfaceTree;
            _observerManager = observerManager;
            _processesManager = processesManager;
            _eventMessage = eventMessage;
            _playerManager = playerManager;
            _pause = pause;
            _addItem = addItem;
            _unloadLevel = unloadLevel;
            _tutorialManager = tutorialManager;
            // These subscriptions to open, close, swim, pause and unload signals are made at
            // construction, so the manager reacts to them from creation on.
            open.Listen(OnOpen);
            _backpackClose.Listen(OnClose);
            // This "UseActivity" observer is read on each open; while it is true, stations cannot
            // be opened.
            _isUseActivity = _observerManager.GetObserver<bool>("UseActivity");
            onSwimming.Listen((p) => { _isSwim = p; });
            _pause.Listen(OnPause);
            _unloadLevel.Listen(UnLoadLevel);
        }

        private void UnLoadLevel()
        {
            // On level unload every instance is told to unlisten; the instance list itself is
            // kept.
            foreach (var instance in _instances) { instance.Unlisten(); }
        }

        private void OnClose()
        {
            // _openTime is set in OnOpen once the pause, activity and swim checks pass, so the
            // duration is measured from there.
            string time = Other.TimeManager.RoundTime((DateTime.Now - _openTime).TotalSeconds);
            var eventData = new Dictionary<string, object>
            {
                {"Time", time}
            };
            // The event name carries the name of the most recently opened station, Current.
            _analitics.Event($"window.look.{Current.Name}", eventData);
        }

        public void InitializeStation(UIStationComponent component)
        {
            Station data = _stations.Find(component.Station);
            // Ids join the template key with the component Uid, so "Input" and "7" give "Input7".
            // Two components built from the same station template therefore get separate storages.
            IStorage[] storages = data.Containers.Select(c => _factory.Container(c.Uid + component.Uid, c.Size)).ToArray();
            LongEntry[] entries = data.Entries.Select(e => _factory.Entry(e.Key + component.Uid, e)).ToArray();
            var newInstance = new StationInstance(component.Uid, data, storages, entries, _analitics, _collectItems, _statisticsAdd, _processesManager, _addItem);
            // The instance is added before the scene check. Outside the "Game" scene, stations
            // still exist in the list but get no marker and no dispose handler.
            _instances.Add(newInstance);

            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Game") return;
            float maxScale = 2.5f;
            // Collector stations get a larger maximum marker scale, 3.5 instead of 2.5.
            if (newInstance.Kind == "Collector") maxScale = 3.5f;

            StationMarker marker = new StationMarker(newInstance.Name + newInstance.Uid,
            component.Icon,
            component.transform.position + Vector3.up,
            maxScale, true, false, false, () => { OnOpen(component); }, newInstance);

            if (data.Kind == "StationBonfire")
            {
                marker.MarkerType = Marker.Type.Bubble;
            }

            // Computed before this marker is added, so the suffix is one past the current count of
            // markers under this name.
            marker.SupportUid = SetSupportName(newInstance.Name);

            _listenMarker.Fire(marker);
            _stationMarkers.Add(newInstance.Name, marker);

            // The marker is removed before renumbering, so the remaining markers get contiguous
            // suffixes. The marker is then withdrawn, and the instance and its containers are
            // dropped.
            component.Disposed += () =>
            {
                _stationMarkers.Remove(newInstance.Name, marker);
                UpdateMarkerName();
                _unlistenMarker.Fire(marker);
                if (newInstance != null) OnDestroyStation(newInstance);
            };
        }

        private string SetSupportName(string name)
        {
            // For example, with two "Oven" markers already stored this returns "Oven3"; with none
            // it returns "Oven1".
            if (_stationMarkers.ContainsKey(name)) { return name + (_stationMarkers[name].Count + 1).ToString(); }
            else { return name + "1"; }
        }

        private void UpdateMarkerName()
        {
            // Suffixes restart at 1 for each name, in list order; the interface tree is then told
            // to update.
            foreach (var item in _stationMarkers)
            {
                int number = 1;
                foreach (var marker in item.Value)
                {
                    marker.SupportUid = item.Key + number.ToString();
                    number++;
                }
            }
            _updateInterfaceTree.Fire();
        }

        //Нажатие на станцию
        private void OnOpen(UIStationComponent component)
        {

            if (component == null) return;
            if (_isPause) return;

            // The campfire tutorial message fires before the activity and swim checks, so it is
            // sent even when the station does not open.
            if (!_tutorialManager.GetJson().IsTutorialDone && component.Station == "Campfire" && _eventMessage != null)
            {
                _eventMessage.Fire("CookFish", EventMessageType.Finish);
            }

            if (_isUseActivity.Value || _isSwim) return;
            _openTime = DateTime.Now;
            // Components are matched to instances by Uid. A component with no instance opens
            // nothing and sends no analytics.
            StationInstance instance = _instances.Find(x => x.Uid == component.Uid);


            if (instance != null)
            {
                // Screen state and Current change before the backpack window is asked to open with
                // the station kind.
                _screenState.Fire(ScreenState.Station);
                Current = instance;
                _transitions.Backpack.Fire(instance.Kind);
            }
            else
            {
                return;
            }
            var eventData = new Dictionary<string, object>
            {
                {"name", instance.Name}
            };
            _analitics.Event("player.station.open", eventData);
        }

        private void OnDestroyStation(StationInstance station)
        {
            // Removes every instance with that Uid, then deletes its input and output containers
            // from the factory when they exist.
            _instances.RemoveAll(f => f.Uid == station.Uid);

            if (station.StorageInput != null) _factory.RemoveContainer(station.StorageInput.Uid);
            if (station.StorageOutput != null) _factory.RemoveContainer(station.StorageOutput.Uid);
        }

        //Вернуть инстанс станции по ID
        public StationInstance FindInstance(string uid)
        {
            return _instances.Find(instance => instance.Uid == uid);
        }

        private void OnPause(bool isPause)
        {
            _isPause = isPause;
        }

        public void Initialize()
        {
            // Zenject calls this after construction; the player data is cached here.
            _player = _playerManager.GetPlayerJson();
        }



        public StationInstance Current { get; private set; }
        private readonly List<StationInstance> _instances = new List<StationInstance>();
        private readonly Stations _stations;
        private readonly ContainersFactory _factory;
        private readonly Transitions _transitions;
        private readonly Acme.Analytics.AnalyticsManager _analitics;
        private readonly ScreenStateChange _screenState;
        private readonly BackpackClose _backpackClose;
        private DateTime _openTime;
        private Markers.Signals.ListenMarker _listenMarker;
        private Markers.Signals.UnlistenMarker _unlistenMarker;
        private bool _isSwim;
        private readonly Things.Models.Items _itemsDb;
        private readonly CollectItems _collectItems;
        private readonly StatisticsAdd _statisticsAdd;

        private InteractableInterface.Signals.UpdateInterfaceTree _updateInterfaceTree;
        /// <summary>
        /// Maps each station name to its markers in creation order; a marker's list position
        /// decides its numeric suffix.
        /// </summary>
        private Other.DictionaryList<string, Marker> _stationMarkers = new Other.DictionaryList<string, Marker>();
        private readonly ObserverManager _observerManager;
        private Observer.Interfaces.IObserver<bool> _isUseActivity;
        private readonly ProcessesManager _processesManager;
        private readonly EventMessage _eventMessage;
        private readonly PlayerManager _playerManager;
        private readonly Acme.Gui.Signals.Pause _pause;
        private readonly AddItem _addItem;
        private readonly UnloadLevel _unloadLevel;
        private readonly Quests.TutorialManager _tutorialManager;
        private PlayerJson _player;
        private bool _isPause;
    }
}
