/*
 * Spawns and tracks the objects of one island: drop containers and enemies placed from an
 * IslandModel onto an EnvironmentModel's places, plus trash and pickable resources kept per island
 * id. Create stores the model, builds containers and then enemies, and subscribes to the pickup,
 * container removal, enemy destroyed and pickable signals. The level unload signal removes those
 * subscriptions, and Destroy removes the containers and enemies. Collecting a container is a
 * two-step handshake: the pickup signal records the container's index, and the removal signal then
 * deletes that entry from the model. Tutorial state decides how many enemies spawn, when container
 * markers appear and whether container statistics are sent.
 */
using Acme.Cloud.DataService.Interfaces;
using Acme.Analytics;
using DefaultNamespace.Survival.Ai;
using DefaultNamespace.Survival.Ai.Enemy;
using LoadLevelManager.Signals;
using Survival.Ai;
using Survival.Activities;
using Survival.Controllers;
using Survival.Signals;
using Markers.Models;
using Markers.Signals;
using ModestTree;
using Quests;
using Statistics.Signals;
using System;
using System.Collections.Generic;
using Installers;
using Survival.Components;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Islands
{
    public class SpawingObjectsManagerForIsland
    {
        private readonly IDataService _dataService;
        private readonly MarkerInstaller _markerInstaller;
        private readonly EnemySpawingManagerForIsland _enemySpawing;
        private readonly DropContainerManager _dropContainerManager;
        private readonly OnPickupDropContainer _onPickupDropContainer;
        private readonly RemoveDropContainer _removeDropContainer;
        private readonly global::Survival.Signals.EnemyDestroy _enemyDestroy;
        private readonly AnalyticsManager _analytics;
        private readonly PlayerManager _player;
        private readonly TutorialQuestStart _tutorialQuestStart;
        private readonly StatisticsInc _statisticsInc;
        private readonly TrashPrefabs _trashPrefabs;
        private readonly LoadLevelManager.Signals.UnloadLevel _unloadLevel;
        private readonly IslandsEnvironmentObjects _environmentObjects;
        private readonly global::Survival.Signals.GetPickable _getPickable;
        private readonly global::Markers.Signals.ListenMarker _listenMarker;
        private readonly global::Markers.Signals.UnlistenMarker _unlistenMarker;
        private readonly global::Survival.Signals.DoPickup _doPickup;
        private readonly Pickup _pickup;
        private readonly TutorialManager _tutorialManager;

        /// <summary>
        /// Trash objects per island model id; CreateTrash fills an id once and DestroyTrash empties
        /// it.
        /// </summary>
        private Dictionary<string, List<GameObject>> _trashes = new Dictionary<string, List<GameObject>>();
        /// <summary>
        /// Resource markers keyed by the resource GameObject's instance id, the same id the
        /// pickable signal carries, so a picked or destroyed resource can unregister its marker.
        /// </summary>
        private Dictionary<int, Marker> _markerForResources = new Dictionary<int, Marker>();

        private IslandModel _model;
        private EnvironmentModel _places;
        private bool _isListen = false;
        private int _seeObjects = 0;
        /// <summary>
        /// Place indexes already taken in the current batch. CreateDropContainers and CreateEnemies
        /// each clear it first, so containers and enemies are tracked separately.
        /// </summary>
        private List<int> _usedPlaces = new List<int>();
        /// <summary>
        /// Containers instantiated by the last CreateDropContainers; stays null until Create runs
        /// with a model.
        /// </summary>
        private List<DropContainerComponent> _objects;
        private Dictionary<string, List<PickableComponent>> _resources;
        /// <summary>
        /// Index into _model.Containers waiting for the removal signal; -1 means nothing is
        /// pending.
        /// </summary>
        private int _forRemove = -1;
        /// <summary>
        /// Last tutorial quest started, so containers built after Tutorial37_FindBoxes began still
        /// get tutorial markers.
        /// </summary>
        private string _lastStartQuest;

        public SpawingObjectsManagerForIsland(IDataService dataService,
                                              MarkerInstaller markerInstaller,
                                              EnemySpawingManagerForIsland enemySpawing,
                                              DropContainerManager dropContainerManager,
                                              OnPickupDropContainer onPickupDropContainer,
                                              RemoveDropContainer removeDropContainer,
                                              global::Survival.Signals.EnemyDestroy enemyDestroy,
                                              AnalyticsManager analytics,
                                              PlayerManager player,
                                              global::Survival.Signals.TutorialQuestStart tutorialQuestStart,
                                              StatisticsInc statisticsInc,
                                              TutorialManager tutorialManager, TrashPrefabs trashPrefabs, LoadLevelManager.Signals.UnloadLevel unloadLevel,
                                              IslandsEnvironmentObjects environmentObjects, global::Survival.Signals.GetPickable getPickable, ListenMarker listenMarker, UnlistenMarker unlistenMarker, DoPickup doPickup)
        {
            _dataService = dataService;
            _markerInstaller = markerInstaller;
            _enemySpawing = enemySpawing;
            _dropContainerManager = dropContainerManager;
            _onPickupDropContainer = onPickupDropContainer;
            _removeDropContainer = removeDropContainer;
            _enemyDestroy = enemyDestroy;
            _analytics = analytics;
            _player = player;
            _tutorialQuestStart = tutorialQuestStart;
            _statisticsInc = statisticsInc;
            _trashPrefabs = trashPrefabs;
            _unloadLevel = unloadLevel;
            _environmentObjects = environmentObjects;
            _getPickable = getPickable;
            _listenMarker = listenMarker;
            _unlistenMarker = unlistenMarker;
            _doPickup = doPickup;

            _tutorialManager = tutorialManager;

            // The quest and unload subscriptions last for the object's lifetime; the other signals
            // are listened to only between Create and unload.
            _tutorialQuestStart.Listen(OnQuestStart);
            _unloadLevel.Listen(Unlisten);
        }

        /// <summary>
        /// With a null model nothing is built or subscribed, and an error is logged. Containers are
        /// built before enemies, and both before the signals are listened to, so the handlers only
        /// see objects from this model.
        /// </summary>
        public void Create(EnvironmentModel places, IslandModel model)
        {
            _model = model;

            if (_model != null)
            {
                _places = places;

                CreateDropContainers();
                CreateEnemies();

                Listen();
            }
            else
            {
                Debug.LogError("Что-то пошло не так при создании объектов на острове!");
            }
        }

        /// <summary>
        /// _isListen keeps a repeated Create from subscribing the handlers twice, and keeps
        /// Unlisten from removing handlers that were never added.
        /// </summary>
        private void Listen()
        {
            if (_isListen)
            {
                return;
            }

            _onPickupDropContainer.Listen(OnRemoveContainer);
            _removeDropContainer.Listen(RemoveMarkedContainer);
            _enemyDestroy.Listen(OnEnemyDestroy);
            _getPickable.Listen(GetResource);

            _isListen = true;
        }

        private void Unlisten()
        {
            if (!_isListen)
            {
                return;
            }

            _onPickupDropContainer.Unlisten(OnRemoveContainer);
            _removeDropContainer.Unlisten(RemoveMarkedContainer);
            _enemyDestroy.Unlisten(OnEnemyDestroy);
            _getPickable.Unlisten(GetResource);

            _isListen = false;
        }

        public void Destroy()
        {
            Unlisten();

            // Nothing was created before the first Create; otherwise the containers and the
            // enemies are removed, even when no container was created.
            if (_objects == null)
            {
                return;
            }

            foreach (var obj in _objects)
            {
                _dropContainerManager.FullDestroy(obj);
            }

            _enemySpawing.RemoveAllEnemies();
        }

        /// <summary>
        /// After the tutorial, each enemy in the model gets its own random enemy place; during it,
        /// only the first enemy spawns, at place 0. The spawned enemy's uid is written to
        /// UniqueUid, which OnEnemyDestroy matches later.
        /// </summary>
        private void CreateEnemies()
        {
            foreach (var enemy in _model.Enemies)
            {
                Debug.Log("enemy=" + enemy.Uid);
            }
            
            // Enemy places are chosen independently of the container places picked earlier.
            _usedPlaces.Clear();

            if (TutorDone())
            {
                foreach (var enemy in _model.Enemies)
                {
                    var place = GetRandomPlace(_places.GetMaxEnemyPlaces());
                    var transform = _places.GetPlaceForEnemy(place);
                    enemy.UniqueUid = _enemySpawing.CreateZombieForIsland(enemy.Uid, enemy.Type, transform.position, transform.eulerAngles).GetUid;
                }
            }
            else
            {
                if (_model.Enemies.Count == 0)
                {
                    return;
                }

                var firstTransform = _places.GetPlaceForEnemy(0);
                _model.Enemies[0].UniqueUid = _enemySpawing.CreateZombieForIsland(_model.Enemies[0].Uid, _model.Enemies[0].Type, firstTransform.position, firstTransform.eulerAngles).GetUid;
            }
        }

        private bool TutorDone()
        {
            return _tutorialManager.GetJson() != null && _tutorialManager.GetJson().IsTutorialDone;
        }

        /// <summary>
        /// Returns a place index in [0, max) that isn't in _usedPlaces yet and marks it used. It
        /// tries 100 random picks, then scans from 0 for the lowest free index; when all are taken
        /// it logs an error and returns 0 without marking it. With max 3 and places 0 and 2 used,
        /// only 1 can come back, either from a random hit or from the scan.
        /// </summary>
        private int GetRandomPlace(int max)
        {
            for (int i = 0; i < 100; i++)
            {
                var place = UnityEngine.Random.Range(0, max);
                if (!_usedPlaces.Contains(place))
                {
                    _usedPlaces.Add(place);

                    return place;
                }
            }

            for (int i = 0; i < max; i++)
            {
                if (!_usedPlaces.Contains(i))
                {
                    _usedPlaces.Add(i);

                    return i;
                }
            }

            Debug.LogError("Не найдено свободное место!");

            return 0;
        }

        /// <summary>
        /// Builds the trash of an island once per model id; a second call for the same id does
        /// nothing, even with different places. Null trash entries are skipped.
        /// </summary>
        public void CreateTrash(IslandModel model, EnvironmentModel places)
        {
            if (_trashes.TryGetValue(model.id, out var pieces))
            {
                return;
            }

            pieces = new List<GameObject>();
            foreach (var trash in model.Trash)
            {
                if (trash == null)
                {
                    continue;
                }

                var parent = places.GetPlaceForTrash(trash.Place);
                var obj = UnityEngine.Object.Instantiate(_trashPrefabs.Get(trash.Uid), parent, false);

                RaycastHit hit;
                // Casts up to 50 units straight down against the Island layer and sinks the piece
                // 0.1 below the hit; without a hit it stays at its place's position.
                if (Physics.Raycast(obj.transform.position, Vector3.down * 50f, out hit, 50f, LayerMask.GetMask("Island")))
                {
                    obj.transform.position = hit.point + Vector3.down * 0.1f;
                }

                pieces.Add(obj);
            }

            _trashes.Add(model.id, pieces);
        }

        /// <summary>
        /// Destroys and forgets the trash of one island id, so the id can be filled again; an
        /// unknown id is a no-op.
        /// </summary>
        public void DestroyTrash(string id)
        {
            if (!_trashes.TryGetValue(id, out var pieces))
            {
                return;
            }

            foreach (var obj in pieces)
            {
                UnityEngine.Object.Destroy(obj);
            }

            _trashes.Remove(id);
        }


        /// <summary>
        /// Fills an island's resource places once per model id. A place is skipped when
        /// Random.Range(0, 3) returns 0, so about two in three places get a random resource prefab,
        /// snapped down onto the Island layer and given a marker.
        /// </summary>
        public void CreateResources(IslandModel model, EnvironmentModel places)
        {
            if (_resources == null)
            {
                _resources = new Dictionary<string, List<PickableComponent>>();
            }

            if (_resources.TryGetValue(model.id, out var list))
            {
                return;
            }

            list = new List<PickableComponent>();

            var resources = _environmentObjects.GetResources();
            
            for (int i = 0; i < places.GetMaxResourcesPlaces(); i++)
            {
                if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    continue;
                }

                var parent = places.GetPlaceForResources(i);
                var prefab = resources[UnityEngine.Random.Range(0, resources.Count)];
                var obj = UnityEngine.Object.Instantiate(prefab, parent.transform, false);
                obj.name = obj.name + "OnIsland";

                RaycastHit hit;
                if (Physics.Raycast(obj.transform.position, Vector3.down * 50f, out hit, 50f, LayerMask.GetMask("Island")))
                {
                    // Unlike trash, resources sit exactly on the hit point.
                    obj.transform.position = hit.point;
                }

                list.Add(obj);
                CreateResourceMarker(obj);
            }

            _resources.Add(model.id, list);
        }

        /// <summary>
        /// Registers a loot marker above the resource, and the marker's action fires the pickup
        /// signal for it. The marker's id uses the component's instance id, while the lookup key
        /// uses the GameObject's, which is what GetResource and DestroyResourcesOnIsland look up.
        /// </summary>
        private void CreateResourceMarker(PickableComponent obj)
        {
            var marker = new Marker(obj.GetInstanceID().ToString(), "icon_loot_01",
                obj.transform.position + Vector3.up * 0.5f, 7f, new Color(0.15294118f, 0.654902f, 0.019607844f, 1f), new Color(0.15294118f, 0.654902f, 0.019607844f, 1f), false, true, false, () => 
                {
                    _doPickup.Fire(obj);
                });
            _listenMarker.Fire(marker);

            _markerForResources.Add(obj.gameObject.GetInstanceID(), marker);
        }

        /// <summary>
        /// Unregisters the markers and destroys the resource objects of one island, then forgets
        /// the id. Resources already destroyed compare equal to null in Unity and are skipped.
        /// Unknown ids and a map never created are no-ops.
        /// </summary>
        public void DestroyResourcesOnIsland(string islandId)
        {
            if (_resources == null)
            {
                return;
            }

            if (!_resources.TryGetValue(islandId, out var list))
            {
                return;
            }

            foreach(var obj in list)
            {
                if (obj != null)
                {
                    if (_markerForResources.ContainsKey(obj.gameObject.GetInstanceID()))
                    {
                        _unlistenMarker.Fire(_markerForResources[obj.gameObject.GetInstanceID()]);
                    }

                    UnityEngine.Object.Destroy(obj.gameObject);
                }
            }

            _resources.Remove(islandId);
        }

        /// <summary>
        /// Handles a picked resource given its GameObject instance id. It searches every island's
        /// list, unregisters the marker, destroys the object and removes it from its list. Only the
        /// first match is handled, and ids not found are ignored.
        /// </summary>
        private void GetResource(int uid)
        {
            if (_resources == null)
            {
                return;
            }

            var lists = _resources.Values;
            foreach (var list in lists)
            {
                var obj = list.Find(x => x.gameObject.GetInstanceID() == uid);
                if (obj != null)
                {
                    if (_markerForResources.ContainsKey(obj.gameObject.GetInstanceID()))
                    {
                        _unlistenMarker.Fire(_markerForResources[obj.gameObject.GetInstanceID()]);
                    }

                    UnityEngine.Object.Destroy(obj.gameObject);

                    list.Remove(obj);

                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds _objects from the model's containers. A null model or a null container list
        /// deletes the whole islands save and leaves _objects empty.
        /// </summary>
        private void CreateDropContainers()
        {
            _seeObjects = 0;

            LogsLoad();

            _usedPlaces.Clear();
            _objects = new List<DropContainerComponent>();

            if (_model == null || _model.Containers == null)
            {
                _dataService.Delete(IslandsGenerator.ISLANDS_SAVE_KEY);

                return;
            }

            foreach (var container in _model.Containers)
            {
                // A container with a missing prefab is skipped; the others are still created.
                if (container.Container == null)
                {
                    continue;
                }

                try
                {
                    if (container.Container != null)
                    {
                        var obj = UnityEngine.Object.Instantiate(container.Container, _places.transform, false);

                        int place;
                        // Place -1 means the container has no place yet. The random pick is
                        // written back into the model, so the container keeps that place when the
                        // model is used again.
                        if (container.Place == -1)
                        {
                            place = GetRandomPlace(_places.GetMaxDropPlaces());
                            container.Place = place;
                        }
                        else
                        {
                            place = container.Place;
                        }

                        var parent = _places.GetPlaceForDropContainer(place);

                        obj.transform.position = parent.position;
                        obj.transform.eulerAngles = parent.eulerAngles;
                        _dropContainerManager.CreateContainer(obj);
                        _objects.Add(obj);
                    }
                }
                catch (InvalidCastException e)
                {
                    // An InvalidCastException deletes the islands save and stops the loop;
                    // containers already built stay in _objects but get no markers.
                    Debug.LogError("Ошибка при создании контейнеров! " + e.Message);
                    _dataService.Delete(IslandsGenerator.ISLANDS_SAVE_KEY);

                    return;
                }
            }

            Debug.Log("Init " + TutorDone());
            // During the tutorial, the statistic fires once per container missing out of three:
            // with one container left in the model it fires twice.
            if (!TutorDone())
            {
                Debug.Log("Containers=" + _model.Containers.Count);
                for (var i = 0; i < 3 - _model.Containers.Count; i++)
                {
                    _statisticsInc.Fire("island.dropcontainers.get");
                }
            }

            // After the tutorial, markers are created without the tutorial flag. During it, they
            // are created with the flag only if Tutorial37_FindBoxes has already started;
            // otherwise OnQuestStart adds them when that quest starts.
            if (!_objects.IsEmpty())
            {
                if (TutorDone())
                {
                    _markerInstaller.CreateMarkers(_objects, false);
                }
                else if (_lastStartQuest == "Tutorial37_FindBoxes")
                {
                    _markerInstaller.CreateMarkers(_objects, true);
                }

                Save();
            }

            Debug.Log("drops objects = " + _objects.Count);
        }

        private void OnQuestStart(string quest)
        {
            _lastStartQuest = quest;
            if (quest == "Tutorial37_FindBoxes")
            {
                _markerInstaller.CreateMarkers(_objects, true);
            }
        }

        public int GetGeneratedCountContainers()
        {
            return _objects != null ? _objects.Count : 0;
        }

        /// <summary>
        /// Counts containers collected since Create: with 3 instantiated and 2 still in the model
        /// it returns 1.
        /// </summary>
        public int GetSeeObjects()
        {
            return _objects != null ? _objects.Count - _model.Containers.Count : 0;
        }

        /// <summary>
        /// First step of collecting: records the picked container's marker index as the model index
        /// to remove. An out-of-range index leaves any earlier pending index unchanged. This relies
        /// on marker order matching the order of _model.Containers.
        /// </summary>
        private void OnRemoveContainer(DropContainerComponent drop)
        {
            var index = _markerInstaller.GetMarkerIndex(drop);

            if (index < 0 || index >= _model.Containers.Count)
            {
                return;
            }

            _forRemove = index;
        }

        /// <summary>
        /// Second step: removes the pending container from the model, fires the tutorial statistic
        /// during the tutorial and clears the pending index. Without a pending index it does
        /// nothing. The analytics event is sent before RemoveAt because it reads the entry being
        /// removed.
        /// </summary>
        private void RemoveMarkedContainer()
        {
            if (_model == null ||
                _model.Containers == null ||
                _forRemove >= _model.Containers.Count ||
                _forRemove == -1)
            {
                return;
            }

            _analytics.Event("travel.collect", new Dictionary<string, object>
            {
                { "location", _model.GetDescription() },
                { "item", _model.Containers[_forRemove].Container.Uid }
            });

            _model.Containers.RemoveAt(_forRemove);
            Save();
            if (!TutorDone())
            {
                _statisticsInc.Fire("island.dropcontainers.get");
            }

            _forRemove = -1;
        }

        /// <summary>
        /// Removes the destroyed enemy's entry from the model by its UniqueUid; enemies that aren't
        /// in this model are ignored.
        /// </summary>
        private void OnEnemyDestroy(BaseEnemyManager enemyManager)
        {
            if (_model.Enemies == null || _model.Enemies.IsEmpty())
            {
                return;
            }

            var index = _model.Enemies.FindIndex(x => x.UniqueUid == enemyManager.GetUid);

            if (index == -1)
            {
                return;
            }

            _model.Enemies.RemoveAt(index);

            Save();
        }

        private void Save()
        {
        }

        public IslandModel GetModel()
        {
            return _model;
        }

        private void LogsLoad()
        {
        }
    }
}
