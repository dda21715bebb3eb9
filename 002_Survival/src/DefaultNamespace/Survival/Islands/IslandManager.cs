/*
 * Owns one island in the world. It instantiates the island prefab, places it, spawns trash and
 * registers a HUD marker whose click starts the travel flow. A click runs range, boat and
 * requirement checks, then opens the swim window. StartMovingToIsland and MoveToIsland put the
 * boat to sea behind a shading transition and a forced pause. EndMove and EndMoveToIsland unpause
 * and hand off to StartScene, which spawns the island contents and places the player. CreateIsland
 * sets _model, _island and _marker, which nearly every other method reads.
 */
using System;
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using DefaultNamespace.Survival.Islands.View;
using DefaultNamespace.Survival.Islands.View.Windows.Managers;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Markers.Models;
using Markers.Signals;
using Observer;
using Observer.Models;
using Quests;
using Setting.Models;
using Statistics.Signals;
using Survival;
using Survival.Controllers;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Islands
{
    public class IslandManager : IInitializable
    {
        [Inject] private DiContainer _di;
        [Inject] private ListenMarker _listenMarker;
        [Inject] private UnlistenMarker _unlistenMarker;


        [Inject] private IslandPrefabs _islandPrefabs;
        [Inject] private MovementController _movement;
        [Inject] private Boat _boat;
        [Inject] private IslandCheckConditions _checkConditions;
        [Inject] private Shading _shading;
        [Inject] private WindowsController _windows;
        [Inject] private SwimToIslandWindowManager _swimToIslandWindow;
        [Inject] private SwimIslandWindow _swimWindow;
        [Inject] private AnalyticsManager _analytics;
        [Inject] private Pause _pause;
        [Inject] private PlayerManager _playerManager;
        [Inject] private ScreenStateChange _screenState;

        [Inject] private ObserverManager _observerManager;
        [Inject] private GameSettings _gameSettings;
        [Inject] private AdvertiseShow _advertise;
        [Inject] private Markers.HudMarkerManager _hudMarkerManager;

        [Inject] private TutorialQuestStart _questStart;
        [Inject] private TutorialManager _tutorialManager;
        [Inject] private StatisticsInc _statisticsInc;
        
        [Inject] private SpawingObjectsManagerForIsland _spawing;
        [Inject] private EventMessage _eventMessage;

        /// <summary>
        /// Local default that starts at true, so clicks are ignored until Initialize swaps in the
        /// shared "UseActivity" observer. Marker clicks are also ignored whenever the shared value
        /// is true.
        /// </summary>
        private Observable<bool> _observableIsUseActivity = new Observable<bool>("UseActivity",true);
        private bool _isUseActivity => _observableIsUseActivity.Value;

        private IslandModel _model;
        private Marker _marker;
        private GameObject _island;
        BoatView _boatView;
        private IslandGameObject _islandGameObject;


        private float _startTime;

        private OpenSignal<SwimToIslandWindowManager> _swimIsland;

        /// <summary>
        /// Must run before the other methods, since they read _model and _island. The model id
        /// becomes "Island" plus the instance's Unity instance ID. That id is later the key for
        /// destroying trash and resources.
        /// </summary>
        public void CreateIsland(IslandModel model, Transform parent)
        {
            _startTime = 0; //Новый остро, новый отсчет времени :)
            _model = model;

            _islandGameObject = _islandPrefabs.GetPrefab(model.IslandType);
            _island = _di.InstantiatePrefab(_islandGameObject, parent);

            _island.gameObject.SetActive(true);
            _boatView = _island.GetComponentInChildren<BoatView>();
            // The boat view stays hidden until StartScene shows it on arrival.
            _boatView.gameObject.SetActive(false);

            _island.transform.position = model.Position;
            _model.id = "Island" + _island.GetInstanceID();
            EnvironmentModel environment = _island.GetComponentInChildren<EnvironmentModel>();
            _spawing.CreateTrash(_model, environment);
            // Tutorial islands get a fixed-uid marker with an arrow; the others use the model id
            // and an availability sprite.
            if (model.Index.IsTutorial())
            {
                CreateTutorialMarker();
            }
            else
            {
                CreateMarker();
            }
        }

        public void SetAvailable(bool available)
        {
            _model.Available = available;
            SetMarker(available);
        }

        /// <summary>
        /// Picks the sprite from availability, with a separate available sprite for archipelago 2.
        /// While the marker has no sprite, the field is set directly. Once it has one, the change
        /// goes through the HUD marker manager by marker uid.
        /// </summary>
        void SetMarker(bool available)
        {
            if (_marker == null) return;
            string sprite = string.Empty;
            if (available)
            {
                sprite = _model.Index.Arcipelago == 2 ? "island_marker3" : "island_marker";
            }

            else
            {
                sprite = "island_marker2";
            }

            if (string.IsNullOrEmpty(_marker.NewRomb))
            {
                _marker.NewRomb= sprite;
            }
            else
            {
                _hudMarkerManager.ChangeMarker(_marker.Uid, sprite);
            }
        }

        /// <summary>
        /// Unregisters markers and removes the trash and resources keyed by the model id before
        /// destroying the island GameObject.
        /// </summary>
        public void DestroyIsland()
        {
            DestroyMarkers();
            _spawing.DestroyTrash(_model.id);
            _spawing.DestroyResourcesOnIsland(_model.id);
            UnityEngine.Object.Destroy(_island);
        }

        public void CreateTutorialMarker()
        {
            Debug.Log("[IslandManager] Create tutorial marker");
            // Placed 33 units above the island, the same as the regular marker.
            _marker = new Marker("Tutorialisland", null, _island.transform.position + Vector3.up * 33f, Color.white , Color.white,OnIslandClick, 0.5f);
            _marker.SupportUid = "Tutorialisland";
            _marker.NewRomb = "island_marker";
            _marker.WithArrow = true;
            _marker.ArrowSize = 25f;
            _listenMarker.Fire(_marker);
        }

        private void CreateMarker()
        {
            _marker = new Marker(_model.id, null, _island.transform.position + Vector3.up * 33f, Color.white, Color.white, OnIslandClick, 0.5f);

            // Runs before registration, so the marker is fired with its sprite already set through
            // the NewRomb branch.
            SetMarker(_model.Available);
            _listenMarker.Fire(_marker);
        }

        /// <summary>
        /// Checks run in this order: activity flag, player distance, boat, then requirements. The
        /// boat and requirement checks open their own windows on failure.
        /// </summary>
        private void OnIslandClick()
        {
            Debug.Log("click");
            if (_isUseActivity)
                return;

            // Measured from the world origin, not from the island; beyond 350 units the click does
            // nothing.
            if (_movement.GetPosition().magnitude > 350f)
            {
                //вы слишком далеко от острова - покиньте эту акваторию
                return;
            }
            
            if (!_checkConditions.CheckForBoat(_model.GetDescription()))
            {
                return;
            }

            if (!_checkConditions.CheckConditions(_model))
            {
                return;
            }

            
            _swimToIslandWindow.SetIslandManager(this);
            // Travel time is distance over boat speed, truncated to int; for example, 1000 / 30
            // gives 33.
            var time = (int) (_model.Distance / _boat.Speed);
            _swimToIslandWindow.SetParameters(_model.Distance, time, _model.Enemies.Count);
            _swimToIslandWindow.SetDescription(_model.GetDescription());
            _swimIsland = _windows.Window<SwimToIslandWindowManager>();
            _swimIsland.Fire();
        }

        /// <summary>
        /// Resources are spawned here, before the shading transition. MoveToIsland runs as the
        /// shading callback.
        /// </summary>
        public void StartMovingToIsland()
        {
            _analytics.Event("travel.click", new Dictionary<string, object>()
            {
                { "location", _model.GetDescription() }
            });
            // The new-island tutorial step is finished only when it is the current tutorial.
            if (_tutorialManager.CurrentTutorialName() == "Tutorial35_NewIsland")
            {
                _eventMessage.Fire("Tutorial35_NewIsland", EventMessageType.Finish);
            }
            _spawing.CreateResources(_model,_island.GetComponentInChildren<EnvironmentModel>());
            _shading.ShowShading(MoveToIsland, true);
        }

        void MoveToIsland()
        {
            // The interstitial is shown only while the tutorial is not done.
            if (!TutorDone())
            {
                _advertise.ShowInterstitial("swiminsland");
            }
            
            
            Debug.Log("Move to island method");

            _movement.StopMoving(true);
            _boat.gameObject.SetActive(true);
            // The boat starts 85 units back from the island on both x and z and is then flattened
            // to y = 0. The -90 degree turn after LookAt rotates it away from facing the island
            // directly.
            _boat.transform.position = _model.Position  - new Vector3(85, 0,85);
            _boat.transform.position = new Vector3(_boat.transform.position.x, 0.0f ,_boat.transform.position.z);
            _boat.transform.LookAt(_model.Position);
            _boat.transform.Rotate(new Vector3(0,-90,0));
            _movement.SetPosition(_boat.transform.position);
            _movement.LookAt(_model.Position);
     
                    
            // The swim target is 47 units short of the island on x and z, at y = 0.
            Vector3 endPoint = new Vector3(_model.Position.x, 0, _model.Position.z) - new Vector3(47, 0, 47);
            _boat.Swim(endPoint, _model.Distance);

            // The game stays paused for the whole swim: OnPause re-pauses whenever something
            // unpauses it. EndMove and EndMoveToIsland remove these listeners.
            _pause.Fire(true);
            _pause.Listen(OnPause);
            int time = (int) (_model.Distance / _boat.Speed);
            _swimWindow.SetTxtParameters(_model.Distance, time);
            // The swim window invokes EndMove through this listener.
            _swimWindow.Listen(EndMove);
            _screenState.Listen(OnScreenStateChange);
        }

        /// <summary>
        /// Unregisters the island marker on arrival. The pause stays on until the shading finishes
        /// and EndMoveToIsland runs.
        /// </summary>
        void EndMove()
        {
            Debug.Log("EndMove");
            _screenState.Unlisten(OnScreenStateChange);
            _boat.Stop();
            _unlistenMarker.Fire(_marker);
            _swimWindow.gameObject.SetActive(false);
            _statisticsInc.Fire("island.arrived");
            _shading.ShowShading(EndMoveToIsland, false);
        }

        void EndMoveToIsland()
        {
            Debug.Log("EndMove2");
            _pause.Unlisten(OnPause);
            _pause.Fire(false);

            _movement.StopMoving(false);

            _boat.gameObject.SetActive(false);

            StartScene();
        }

        /// <summary>
        /// The player is placed at the prefab's PlayerPoint offset plus the island position. For
        /// example, a point at (5,0,10) on an island at (400,0,0) gives (405,0,10).
        /// </summary>
        public void StartScene()
        {
            _islandGameObject = _islandPrefabs.GetPrefab(_model.IslandType);
            EnvironmentModel environment = _island.GetComponentInChildren<EnvironmentModel>();
            _spawing.Create(environment, _model);
            Vector3 startPoint = _islandGameObject.PlayerPoint.position + _island.transform.position;
            _movement.SetPosition(startPoint);

            _swimWindow.gameObject.SetActive(false);
            
            // Needs an ExitFromScene component in the scene, which is enabled on arrival.
            UnityEngine.Object.FindObjectOfType<ExitFromScene>().enabled = true;
            _marker.Hide = true;
            _boatView.gameObject.SetActive(true);
            // From here, the boat marker is created only once the tutorial is done.
            if (TutorDone())
            {
                CreateBoatMarker();
            }
        }

        /// <summary>
        /// The Pause state pauses the boat and the active swim window and hides the window. The Win
        /// state shows it again and resumes both. The activeSelf checks keep either branch from
        /// running twice in a row.
        /// </summary>
        private void OnScreenStateChange(ScreenState state)
        {
            if(_swimWindow.gameObject.activeSelf && state == ScreenState.Pause)
            {
                _swimWindow.Pause();
                _boat.Pause();
                _swimWindow.gameObject.SetActive(false);
            }
            if(!_swimWindow.gameObject.activeSelf && state == ScreenState.Win)
            {
                _swimWindow.gameObject.SetActive(true);
                _boat.Resume();
                _swimWindow.Resume();
            }
        
        }

        /// <summary>
        /// Turns the pause back on whenever it is switched off during the swim.
        /// </summary>
        private void OnPause(bool pauseState)
        {
            if (!pauseState)
            {
                _pause.Fire(true);
            }
        }

        public void ShowMarker(bool show)
        {
            if (_marker == null) return;

            _marker.Hide = !show;
        }

        private Marker _boatMarker;

        /// <summary>
        /// After the tutorial the marker has size 7.5. During it, the size is 40 with an arrow, and
        /// the exit-quest flag is set so clicks still open the back-to-raft popup.
        /// </summary>
        public void CreateBoatMarker()
        {
            Debug.Log("create boat marker, tutor done= " + TutorDone());
            if (TutorDone())
            {
                _boatMarker = new Marker("Boat" + _boatView.gameObject.GetInstanceID(),
                    "boat",
                    _boatView.gameObject.transform.position + Vector3.up,
                    7.5f, true, false, false, ActionOnMarker);
            }
            else
            {
                _boatMarker = new Marker("Boat" + _boatView.gameObject.GetInstanceID(),
                    "boat",
                    _boatView.gameObject.transform.position + Vector3.up,
                    40f, true, false, false, ActionOnMarker);
                _boatMarker.WithArrow = true;
                _boatMarker.ArrowSize = 2f;
                _questWithNameExitFromIsland = true;
            }
            _boatMarker.SupportUid = "ReturnRaft";
            _listenMarker.Fire(_boatMarker);
            // The popup signal is created here, so ActionOnMarker depends on CreateBoatMarker
            // having run first.
            _openSignal = _windows.Window<BackToRaftPopupManager>();
        }

        public void DestroyMarkers()
        {
            if (_boatMarker != null)
                _unlistenMarker.Fire(_boatMarker);

            if (_marker != null)
                _unlistenMarker.Fire(_marker);
        }

        private void ActionOnMarker()
        {
            Debug.Log("Click me " + TutorDone() + "," + _questWithNameExitFromIsland);
            if (TutorDone() || _questWithNameExitFromIsland)
            {
                _openSignal.Fire();
            }
        }
        private OpenSignal<BackToRaftPopupManager> _openSignal;

        /// <summary>
        /// A missing tutorial record counts as done.
        /// </summary>
        private bool TutorDone()
        {
            return _tutorialManager.GetJson() == null || _tutorialManager.GetJson().IsTutorialDone;
        }

        public void Initialize()
        {
            // Replaces the local default observable with the shared one.
            _observableIsUseActivity = _observerManager.GetObserver<bool>("UseActivity");
        }

        public IslandModel GetModel()
        {
            return _model;
        }

        /// <summary>
        /// Replaces only the model; the instantiated island and its markers are left as they are.
        /// </summary>
        public void SetModel(IslandModel model)
        {
            _model = model;
        }

        private bool _questWithNameExitFromIsland;
    }
}
