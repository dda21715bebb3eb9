/*
 * Drives the scene side of the tutorial by reacting to quest signals. Awake subscribes to quest
 * start and completion, and it deletes every object tagged Item that is already in the scene.
 * OnQuestStart maps each tutorial quest id to an action: firing a craft event message, spawning a
 * prop, turning the player's view, or removing the boat. The spawned prop stays in _go until its
 * quest completes and ClearScene destroys it. Dispose runs on level unload and removes all three
 * subscriptions.
 */
using Acme.Analytics;
using Construct.Model;
using DefaultNamespace;
using DefaultNamespace.Markers;
using DefaultNamespace.Survival.Islands;
using DG.Tweening;
using InteractableInterface.Signals;
using LoadLevelManager.Signals;
using Markers;
using Quests.Signals;
using Statistics;
using Survival.Components;
using Survival.Signals;
using Survival.UIController;
using Survival.Views.Panels;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Tutorial
{
    public class TutorialScene : MonoBehaviour
    {
        [SerializeField] private GameObject _tutorialBox;
        [SerializeField] private GameObject _tutorialThachGroup;
        [Inject] private AnalyticsManager _analyticsManager;
        [Inject] private UnloadLevel _unloadLevel;
        [Inject] private QuestSignals _questSignals;
        [Inject] private PlayerLookAt _playerLookAt;
        [Inject] private EventMessage _eventMessage;
        [Inject] private DiContainer _di;
        [Inject] private PlayerLookAt _lookAt;
        [Inject] private Builder _builder;
        [Inject] private Items _items;
        [Inject] private UIHudMarkerView _markerView;
        [Inject] private UpdateInterfaceTree _updateTree;
        /// <summary>
        /// Holds the prop spawned by Tutorial01 or Tutorial08. A later spawn replaces the
        /// reference, and ClearScene destroys whatever it holds at that moment.
        /// </summary>
        private GameObject _go;

        private void Awake()
        {
            // Dispose removes these listeners when the level unloads.
            _unloadLevel.Listen(Dispose);
            _questSignals.Awake.Listen(OnQuestStart);
            _questSignals.Done.Listen(OnQuestDone);
            
            // Every object tagged Item that exists when this component wakes is destroyed; items
            // spawned later are untouched.
            foreach (var go in GameObject.FindGameObjectsWithTag("Item"))
            {
                Destroy(go);
            }
        }

        private void OnQuestStart(string questId)
        {
            // Quest ids not listed here are ignored. Each id matches one case, so the order of the
            // cases has no effect.
            switch (questId)
            {
                case "Tutorial01":
                    OnTutorial01();
                    break;
                case "Tutorial04":
                    OnTutorial04();
                    break;
                case "Tutorial03":
                    OnTutorial03();
                    break;
                case "Tutorial05":
                    OnTutorial05();
                    break;
                case "Tutorial08":
                    OnTutorial08();
                    break;
                case "Tutorial07":
                    OnTutorial07();
                    break;
                case "Tutorial35_NewIsland":
                    OnTutorial35();
                    break;
                case "Tutorial33":
                    DestroyBoat();
                    break;
            }
        }

        private void OnQuestDone(string questId)
        {
            // Only Tutorial01 and Tutorial08 spawn a prop, so only their completion clears it.
            switch (questId)
            {
                case "Tutorial01":
                case "Tutorial08":
                    ClearScene();
                    break;
            }
        }

        private void OnTutorial04()
        {
            _eventMessage.Fire("CraftFishingrod", EventMessageType.Start);
            // The recipes panel is scrolled only when it exists and is active in the hierarchy;
            // otherwise only the event message is sent.
            var recipes = FindObjectOfType<UIRecipesPanel>();
            if (recipes && recipes.gameObject.activeInHierarchy)
            {
                var scroll = recipes.GetComponent<ScrollToObject>();
                // FindIndex gives the fishing rod's position in the recipe list, and that position
                // is the scroll target.
                scroll.MoveToObject(_items.Recipes.FindIndex(r => r.Uid == "Fishingrod"));
            }
        }

        private void OnTutorial03()
        {
            _eventMessage.Fire("CraftWoodenSpear", EventMessageType.Start);
        }

        private void OnTutorial01()
        {
            _go = Instantiate(_tutorialBox);
            var pickable = _go.GetComponent<PickableComponent>();
            // Zenject does not inject objects made with a plain Instantiate, so the pickable's
            // dependencies are filled in here before it is used.
            _di.Inject(pickable);

            _lookAt.Fire(_go.transform.position, 0.8f);
        }

        private void OnTutorial07()
        {
            _eventMessage.Fire("CraftRainCatcher", EventMessageType.Start);
        }

        private void OnTutorial05()
        {
            _eventMessage.Fire("CraftBonfire", EventMessageType.Start);
        }

        private void OnTutorial08()
        {
            _go = Instantiate(_tutorialThachGroup);

            // The group takes this object's facing, so its layout points the same way wherever
            // this component sits.
            _go.transform.forward = this.transform.forward;
            var pickables = _go.GetComponentsInChildren<PickableComponent>();
            foreach (var go in pickables)
            {
                _di.Inject(go);
            }

            // Only the first pickable whose ray from this object hits nothing tagged Build is
            // looked at. If every ray is blocked, or there are no pickables, the view does not
            // move.
            foreach (var pickable in pickables)
            {
                var direct = pickable.transform.position - transform.position;
                var straightRay = new Ray(transform.position, direct);
                var hits = Physics.RaycastAll(straightRay);
                var lookAt = true;
                foreach (var hit in hits)
                {
                    if (hit.transform.CompareTag("Build"))
                    {
                        lookAt = false;
                        break;
                    }
                }

                if (lookAt)
                {
                    _playerLookAt.Fire(pickable.transform.position, 0.5f);
                    break;
                }
            }
        }

        private void OnTutorial35()
        {
            _eventMessage.Fire("Tutorial35_NewIsland", EventMessageType.Start);
            // Runs half a second after the quest starts. If no IslandGameObject exists at that
            // point, neither the look nor the interface tree update happens.
            void Delay()
            {
                var island = FindObjectOfType<IslandGameObject>();
                if (island == null)
                {
                    return;
                }

                _playerLookAt.Fire(island.transform.position, 0.8f);
                _updateTree.Fire();
            }

            DOVirtual.DelayedCall(0.5f, Delay);
        }

        private void ClearScene()
        {
            Destroy(_go);
            _go = null;
        }

        private void DestroyBoat()
        {
            // With no boat in the scene this does nothing; otherwise the boat's construction Uid
            // is passed to the builder, which removes the boat.
            var boat = FindObjectOfType<BoatView>();

            if (boat == null)
            {
                return;
            }

            var boatUid = boat.GetComponent<ConstructionInstance>().Uid;

            _builder.RemoveObject(boatUid);
        }
        
        private void Dispose()
        {
            _unloadLevel.Unlisten(Dispose);
            _questSignals.Awake.Unlisten(OnQuestStart);
            _questSignals.Done.Unlisten(OnQuestDone);
        }
    }
}
