/*
 * Runs the main controls HUD. Its view's buttons are bound to handlers that open the pause,
 * backpack, crafting, exit and back-to-raft windows through Transitions, load the "Map" scene, or
 * play rewarded videos. Each Step shows or hides the map and home buttons, then picks the
 * highest-priority activity that is actual and shows its icon. An IActivityLerp is held in
 * _currentLerp and driven by press-and-hold across steps. While one is in use, the shared
 * "UseActivity" observable is true, which blocks opening windows here and restores in
 * HealthManager. Opening a window records and broadcasts a ScreenState. A two-minute offer for the
 * "Dublon" special item is counted down whenever IsPaused is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Joys;
using Acme.Joys.Inputs;
using Acme.Localization.Controllers;
using Advertising.Enums;
using DG.Tweening;
using DefaultNamespace;
using LoadLevelManager;
using LoadLevelManager.Signals;
using Observer;
using Observer.Models;
using Other.UISupport;
using Quests;
using Spreadsheets.Stepables;
using Statistics;
using Statistics.Models;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Views;
using Survival.Views.PrimitiveView.Models;
using Survival.Views.UIView;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using Debug = UnityEngine.Debug;

namespace Survival.Windows.Panels
{
    public class HudControlsManager : IHud, IStepable
    {
        /// <summary>
        /// Transitions holds the open signals for the windows this HUD can open. They are fetched
        /// once from the WindowsController.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<PauseManager> Pause;
            public readonly OpenSignal<CraftingManager, string> Crafting;
            public readonly OpenSignal<BackpackManager, string> Backpack;
            public readonly OpenSignal<ExitFromGameManager> ExitFromGame;
            public readonly OpenSignal<ExitFromGameManagerForMap> ExitFromMap;
            public readonly OpenSignal<BackToRaftPopupManager> BackToRaft;

            public Transitions(WindowsController window)
            {
                Pause = window.Window<PauseManager>();
                Crafting = window.Window<CraftingManager, string>();
                Backpack = window.Window<BackpackManager, string>();
                ExitFromGame = window.Window<ExitFromGameManager>();
                ExitFromMap = window.Window<ExitFromGameManagerForMap>();
                BackToRaft = window.Window<BackToRaftPopupManager>();
            }
        }

        private readonly JoysPlayer _player;
        private readonly UIHudControlsPanel _view;
        private readonly IActivity[] _activities;
        private readonly AnalyticsManager _analytics;
        private readonly Transitions _transitions;
        private readonly HideBeltBar _onHideBeltBar;
        private readonly Signals.ScreenStateChange _screenState;
        private readonly Swimming _onSwimming;
        private readonly AddSpecialItem _addSpecial;
        private readonly RemoveSpecialItem _removeSpecial;
        private readonly AdvertiseShow _advertise;
        private readonly LocalizationManager _localization;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly StatisticsManager _statisticsManager;
        private readonly ScreenMessage _addItemToScreen;
        private readonly LevelManager _levelManager;
        private readonly PlayerLookAt _lookAt;
        private readonly TutorialManager _tutorialManager;
        private readonly Pause _pauseInGame;
        private readonly Movement _playerMovement;
        private readonly UnloadLevel _unloadLevel;

        private bool _listen;

        /// <summary>
        /// These fields hold the Dublon offer state: whether the button is live, its local-time
        /// deadline, and whether the player has never collected one.
        /// </summary>
        private bool _dublonActive;
        private DateTime _dublonTimeOut;
        private bool _firstChest;

        /// <summary>
        /// These two observables are registered with the ObserverManager. This class writes both of
        /// them, through _state and _isUseActivity.
        /// </summary>
        private Observable<ScreenState> _observableScreenState =  new Observable<ScreenState>("ScreenState", true);
        private Observable<bool> _observableIsUseActivity = new Observable<bool>("UseActivity", true);

        private bool _isSwim;

        private bool _isPauseInGame;

        private ScreenState _state
        {
            get { return _observableScreenState.Value; }
            set { _observableScreenState.SetValue(value); }
        }

        private bool _isUseActivity
        {
            get { return _observableIsUseActivity.Value; }
            set { _observableIsUseActivity.SetValue(value); }
        }

        public HudControlsManager(
            UIHudControlsPanel view,
            JoysPlayerSettings playerSettings,
            AnalyticsManager analytics,
            List<IActivity> activities,
            Swimming onSwimming,
            Transitions transitions,
            HideBeltBar onHideBeltBar,
            Signals.ScreenStateChange screenState,
            SaveGameManager saveGame, 
            AddSpecialItem addSpecial, 
            RemoveSpecialItem removeSpecial,
            AdvertiseShow advertise,
            LocalizationManager localization,
            StatisticsAdd statisticsAdd,
            StatisticsManager statisticsManager,
            ObserverManager observerManager,
            ScreenMessage addItemToScreen,
            LevelManager levelManager,
            PlayerLookAt lookAt,
            TutorialManager tutorialManager,
            Movement playerMovement,
            UnloadLevel unloadLevel,
            Pause pauseInGame)
        {
            _view = view;
            _player = playerSettings.Joys;
            _analytics = analytics;
            _onSwimming = onSwimming;
            _transitions = transitions;
            _onHideBeltBar = onHideBeltBar;
            _screenState = screenState;
            _saveGame = saveGame;
            _addSpecial = addSpecial;
            _removeSpecial = removeSpecial;
            _advertise = advertise;
            _localization = localization;
            _statisticsAdd = statisticsAdd;
            _statisticsManager = statisticsManager;
            _addItemToScreen = addItemToScreen;
            _levelManager = levelManager;
            _lookAt = lookAt;
            _tutorialManager = tutorialManager;
            _pauseInGame = pauseInGame;
            _playerMovement = playerMovement;
            _unloadLevel = unloadLevel;

            // Negating CompareTo sorts by descending Priority, so priorities 1, 5, 3 become 5, 3,
            // 1 and Step tries the 5 first. List.Sort is unstable, so ties keep no set order. The
            // caller's list is sorted in place.
            activities.Sort((a, b) => -a.Priority.CompareTo(b.Priority));
            _activities = activities.ToArray();

            observerManager.RegisterObservable(ref _observableIsUseActivity);
            observerManager.RegisterObservable(ref _observableScreenState);

            // These three subscriptions last until level unload, not just while listening.
            _addItemToScreen.Listen(_view.ShowItemGet);
            _unloadLevel.Listen(UnloadLevel);
            _pauseInGame.Listen(PauseInGame);
        }

        public string Uid
        {
            get { return "Controls"; }
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            // The guard makes repeat Listen calls do nothing until Unlisten runs.
            if (_listen)
                return;

            _listen = true;

            // The view subscribes before the fire below, so it receives the reset to None along
            // with every other listener.
            _screenState.Listen(_view.OnScreenStateChange);
            _state = ScreenState.None;
            _screenState.Fire(_state);

            _lookAt.Listen(OnPlayerLookAt);
            // EnableMovement binds all the view's buttons and joystick input.
            EnableMovement();

            _onSwimming.Listen(OnSwimming);

            _onHideBeltBar.Listen(_view.OnHideBelt);
            _addSpecial.Listen(OnAddSpecial);
            _statisticsAdd.Listen(OnStatisticsAdd);
        }

        

        public void Unlisten()
        {
            if (!_listen)
                return;

            // Unlisten tells any held lerp activity it is no longer actual. _currentLerp itself is
            // kept.
            if (_currentLerp != null)
            {
                _currentLerp.NotActual();
            }

            _listen = false;

            _lookAt.Unlisten(OnPlayerLookAt);

            // This drops the button and input callbacks that EnableMovement bound.
            _view.Unlisten();

            _screenState.Unlisten(_view.OnScreenStateChange);
            _onSwimming.Unlisten(OnSwimming);

            _onHideBeltBar.Unlisten(_view.OnHideBelt);
            _addSpecial.Unlisten(OnAddSpecial);
            _statisticsAdd.Unlisten(OnStatisticsAdd);
        }

        private void OnStatisticsAdd(string name, double count)
        {
            // Only names with at least three dot-separated parts of the form "show.damage.<x>" are
            // used. For "show.damage.wolf" with 12.7, the view shows 12, since the cast truncates.
            var strings = name.Split('.');
            if (strings.Length < 3)
                return;

            if (strings[0] == "show" && strings[1] == "damage")
            {
                Debug.Log("SHOW DAMAGE " + strings[2]);
                _view.ShowEnemyDamage((int)count);
            }
        }

        private void UnloadLevel()
        {
            // This removes the constructor subscriptions when the level unloads.
            _unloadLevel.Unlisten(UnloadLevel);
            _pauseInGame.Unlisten(PauseInGame);
            _addItemToScreen.Unlisten(_view.ShowItemGet);
        }

        private void PauseInGame(bool pause)
        {
            _isPauseInGame = pause;
        }

        private void OnMap()
        {
            // The map opens only from tutorial step 20 onward and never while paused in game.
            if (!IsNeedLevelForMap())
            {
                return;
            }

            if (_isPauseInGame)
            {
                return;
            }
            
            _statisticsAdd.Fire("button.click.map", 1);
            _levelManager.LoadScene("Map");
        }

        private bool IsNeedLevelForMap()
        {
            return _tutorialManager.CurrentTutorial() >= 20;
        }

        private bool IsNeedlevelForHome()
        {
            // Comparing squared magnitude with 320*320 (102400) checks a distance of at least 320
            // from the world origin without a square root.
            return _tutorialManager.CurrentTutorial() >= 11 && _playerMovement.transform.position.sqrMagnitude >= 320f*320f && !_isPauseInGame;
        }

        /// <summary>
        /// Input is removed while the camera looks at a point and is restored after the given time
        /// by a DOTween delayed call, if the HUD still listens by then (else its next Listen does).
        /// </summary>
        private void OnPlayerLookAt(Vector3 position, float time)
        {
            _view.Unlisten();
            DOVirtual.DelayedCall(time, () => { if (_listen) EnableMovement(); });
        }

        private void EnableMovement()
        {
            _view.Listen(_player, 
                OnPause, 
                OnMap, 
                OnBackpack, 
                OnCrafting, 
                OnAction, 
                OnPress, 
                OnDubli, 
                OnHome,
                OnExitGame);
        }

        private void OnAddSpecial(string uid)
        {
            if (uid != "Dublon")
            {
                return;
            }
            StatisticEntry collectedDublons = _statisticsManager.GetEntry("player.collected.dublon");
            // A missing statistics entry or a zero total counts as the first chest, which also
            // shows the description.
            _firstChest = collectedDublons == null || collectedDublons.Total == 0;
            _dublonActive = true;
            // The deadline is local wall-clock time, two minutes from now. DublonTick counts down
            // to it.
            _dublonTimeOut = DateTime.Now.AddMinutes(2);
            _view.SetDublonButton(true);
            if (_firstChest)
            {
                _view.ShowDublonDescription();
            }
        }

        private void OnDubli()
        {
            if (_isPauseInGame)
            {
                return;
            }

            // The "box" rewarded video drives the result in OnComplete.
            _advertise.ShowVideo("box", OnComplete);
        }

        private void OnComplete(Result result)
        {
            switch (result)
            {
                case Result.Watched:
                    // A watched video adds three dublons to the saved player and to statistics. It
                    // also removes the special item, logs a "click" event, hides the button and
                    // shows "+3" with the localized name.
                    const int value = 3;
                    _saveGame.GetPlayer().Dublon += value;
                    _statisticsAdd.Fire("player.collected.dublon", value);
                    _removeSpecial.Fire("Dublon");

                    var properites = new Dictionary<string, object>()
                    {
                        {"button", "click"}
                    };
                    _analytics.Event("special.item.dublon", properites);

                    _dublonActive = false;
                    _view.SetDublonButton(false);
                    _view.ShowItemGet(new ItemAdd(UISupport.GetSprite("coins_chest_01"),
                        string.Format("+{0} {1}", value, _localization.Get("Dublon", "Name"))));
                    break;

                default:
                    // Any other result only closes the dublon prompt. The offer and its countdown
                    // stay active.
                    _view.DublonClose();
                    break;
            }
        }

        private void OnPause()
        {
            // Pause is refused while an activity is in use. Backpack and crafting are also refused
            // while swimming or paused in game.
            if (_isUseActivity)
                return;

            _state = ScreenState.Pause;
            _screenState.Fire(_state);

            _analytics.Event("ui.open", new Dictionary<string, object> { { "name", "pause.open" } });
            _transitions.Pause.Fire();
        }

        private void OnBackpack()
        {
            if (_isUseActivity || _isSwim || _isPauseInGame)
                return;

            _state = ScreenState.Backpack;
            _screenState.Fire(_state);

            _analytics.Event("ui.open", new Dictionary<string, object> { { "name", "backpack.open" } });
            // The backpack window is always opened with the "InventoryInfoNEW" argument.
            _transitions.Backpack.Fire("InventoryInfoNEW");
        }

        /// <summary>
        /// This public overload opens crafting focused on the given item. The button path passes an
        /// empty string.
        /// </summary>
        public void OnCrafting(string item)
        {
            if (_isUseActivity || _isSwim || _isPauseInGame)
                return;

            _state = ScreenState.Crafting;
            _screenState.Fire(_state);

            _analytics.Event("ui.open", new Dictionary<string, object> { { "name", "crafting.open" } });
            _transitions.Crafting.Fire(item);
        }

        private void OnCrafting()
        {
            OnCrafting(string.Empty);
        }

        public void Step()
        {
            // The map button needs tutorial step 20 and a distance under 300 from the origin. The
            // home button needs at least 320, so between 300 and 320 neither button shows.
            _view.ShowButtons(IsNeedLevelForMap() && _playerMovement.Position.magnitude < 300f, IsNeedlevelForHome());

            // The observable is rewritten each step. It is true only while a held lerp activity
            // reports IsUse.
            _isUseActivity = _currentLerp != null && _currentLerp.IsUse();

            if (_isUseActivity)
            {
                // Blinking is only driven when no window is open.
                if (_state == ScreenState.None)
                {
                    _view.SetBlink(_currentLerp.Check());
                }

                // While the button is held, each step reads power from Press. On the first step
                // after release, Release runs once, guarded by _lastPressed, and the power is
                // cleared.
                if (_pressed)
                {
                    float power = _currentLerp.Press();
                    _view.SetPower(power);
                    _lastPressed = true;
                }
                else
                {
                    if (_lastPressed)
                    {
                        _currentLerp.Release();
                        _lastPressed = false;
                        _view.SetPower(0);
                    }
                }

                // A lerp that stops being actual is notified and dropped, so the next step
                // searches again.
                if (!_currentLerp.IsActual(_opened))
                {
                    _currentLerp.NotActual();
                    _currentLerp = null;
                }
            }
            else
            {
                // The plain activity is cleared each step, so a release acts only on the one
                // chosen in this step.
                _activity = null;

                //try find actual action
                foreach (IActivity activity in _activities)
                {
                    if (activity.IsActual(_opened))
                    {
                        _activity = activity;

                        // Finding a different actual activity releases a held lerp first.
                        if (_currentLerp != null && _activity != _currentLerp)
                        {
                            _currentLerp.NotActual();
                            _currentLerp = null;
                        }

                        _view.SetAction(activity.Icon);
                        if (_state == ScreenState.None)
                        {
                            _view.SetBlink(activity.Check());
                        }
                        // The scan stops at the first actual activity, which is the highest
                        // priority after the constructor's sort. With none actual, the icon is
                        // left unchanged.
                        break;
                    }
                }

                if (_activity is IActivityLerp)
                {
                    // A lerp is moved to _currentLerp and cleared from _activity. Pressing down
                    // then acts it, and releasing does not.
                    _currentLerp = (IActivityLerp)_activity;
                    _activity = null;
                }
            }
        }

        private void DublonTick()
        {
            if (!_dublonActive)
            {
                return;
            }
            TimeSpan span = _dublonTimeOut - DateTime.Now;
            // The whole-second check expires the offer once under one second remains. With 95
            // seconds left, the label reads "01:35".
            if ((int)span.TotalSeconds > 0)
            {
                _view.SetDublonTime(string.Format("{0:00}:{1:00}", (int)span.TotalMinutes, span.Seconds));
            }
            else
            {
                // When time runs out, the special item is removed, a "fail" event is logged and
                // the button is hidden.
                _removeSpecial.Fire("Dublon");

                var properites = new Dictionary<string, object>()
                {
                    {"button", "fail"}
                };
                _analytics.Event("special.item.dublon", properites);

                _dublonActive = false;
                _view.SetDublonButton(false);
            }
        }

        private void OnSwimming(bool isSwim)
        {
            // Entering or leaving water drops any held lerp and resets press tracking and the
            // power display.
            if (_currentLerp != null)
            {
                _currentLerp.NotActual();
                _currentLerp = null;
            }
            _isSwim = isSwim;
            _lastPressed = false;
            _view.SetPower(0);
        }

        private void OnAction()
        {
        }

        private bool _pressed;
        private bool _lastPressed;

        private IActivity _activity;
        private IActivityLerp _currentLerp;
        private SaveGameManager _saveGame;
        private ScreenState _opened;

        /// <summary>
        /// OnPress records the press state for Step and forwards the pointer event to the look
        /// touchpad. Input is ignored while paused in game.
        /// </summary>
        private void OnPress(bool press, PointerEventData eventData)
        {
            if (_isPauseInGame)
            {
                return;
            }

            _pressed = press;
            _view.LookTouchpad.OnActivityPresed(eventData, 0.4f);

            if (press)
            {
                if (_currentLerp != null)
                {
                    // A lerp activity acts on press-down, while a plain activity acts on release.
                    _currentLerp.Act();
                }
            }
            else
            {
                    if (_activity != null)
                    {
                        _activity.Act();
                    }
            }
        }

        private void OnHome()
        {
            // The back-to-raft window opens with no checks here. Its button visibility is set in
            // Step.
            _transitions.BackToRaft.Fire();
        }

        private void OnExitGame()
        {
            Debug.Log("Current state = " + _state);
            
            // Exit is only offered when no window is open.
            if (_state != ScreenState.None) 
                return;
            
            // The map has its own exit prompt (the boat's pin goes back to the game).
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Map")
            {
                _transitions.ExitFromMap.Fire();
                return;
            }

            _transitions.ExitFromGame.Fire();
        }

        public bool IsPaused
        {
            get
            {
                // Reading IsPaused also advances the Dublon countdown, so the timer only ticks
                // when this property is read.
                DublonTick();
                return _isPauseInGame;
            }
        }
    }
}
