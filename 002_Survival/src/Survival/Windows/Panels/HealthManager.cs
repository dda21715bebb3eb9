/*
 * Runs the hunger and thirst part of the HUD. Each Step redraws the status bar from the player's
 * status. It also turns each restore button on when that stat is below 75% of its maximum, its
 * timer has reached its period, and the game is not paused. Pressing a button plays the
 * "restoring" rewarded video. _currentStatus carries the chosen stat from the press handler to the
 * video callback. A watched video resets that timer, adds a quarter of the maximum (capped at
 * full) and logs an analytics event. Any other result locks the button. Pause and level-unload
 * subscriptions are made in the constructor and removed on unload.
 */
using Acme.Gui.Interfaces;
using DefaultNamespace;
using Survival.Models;
using Survival.Views.Panels;
using Survival.Widgets.Enums;
using Survival.Widgets.UI.Button;
using System;
using System.Collections.Generic;
using System.Linq;
using Advertising.Enums;
using Acme.Analytics;
using Observer;
using Observer.Models;
using Spreadsheets.Stepables;
using UnityEngine;
using Acme.Gui.Signals;
using LoadLevelManager.Signals;
using Zenject;

namespace Survival.Windows.Panels
{
    public class HealthManager : IHud, IStepable
    {
        private readonly UIHudStatusBar _view;
        private readonly PlayerStatus _statusPlayer;
        private readonly AdvertiseShow _advertise;
        private readonly AnalyticsManager _analytics;
        private readonly Pause _pause;
        private readonly UnloadLevel _unloadLevel;

        private Status _hunger;
        private Status _thirst;
        private RestoringType _restoringType;

        /// <summary>
        /// The thresholds are fractions of a stat's maximum. Below 0.95 sets _preloaded, below 0.75
        /// allows the restore button, and a restore adds 0.25 of the maximum.
        /// </summary>
        private float _preloadPercent = 0.95f;
        private float _showButtonPercent = 0.75f;
        private float _restoringPercent = 0.25f;
        private bool _preloaded;

        private float _currentHungre;
        private float _currentThirst;
        private Status _currentStatus;
        private bool _showVideo;

        /// <summary>
        /// The observable is registered under the same "UseActivity" key that HudControlsManager
        /// registers and writes each Step. This class only reads it, to block restores while an
        /// activity is in use.
        /// </summary>
        private Observable<bool> _observableIsUseActivity = new Observable<bool>("UseActivity", true);

        private bool _isPaused;

        private bool _isUseActivity
        {
            get { return _observableIsUseActivity.Value; }
        }

        public HealthManager(UIHudStatusBar view, PlayerStatus statusPlayer, AdvertiseShow advertise, List<Status> statuses, Pause pause, UnloadLevel unloadLevel, ObserverManager observerManager, AnalyticsManager analytics)
        {
            _view = view;
            _statusPlayer = statusPlayer;
            _advertise = advertise;
            _analytics = analytics;
            _pause = pause;
            _unloadLevel = unloadLevel;
            // LINQ First throws InvalidOperationException when no status carries this Uid, so the
            // list passed in must contain both "Hunger" and "Thirst". These entries hold the Timer
            // and Period that gate the buttons.
            _hunger = statuses.First(x => x.Uid == "Hunger");
            _thirst = statuses.First(x => x.Uid == "Thirst");

            observerManager.RegisterObservable(ref _observableIsUseActivity);

            // Both subscriptions stay for the level's lifetime and are dropped in OnLevelUnload.
            // They are not tied to Listen and Unlisten.
            _pause.Listen(OnPause);
            _unloadLevel.Listen(OnLevelUnload);
        }

        public string Uid
        {
            get { return "Health"; }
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
            _view.Listen(OnRestoringButton);
        }

        public void Unlisten()
        {
            _view.Unlisten();
        }

        /// <summary>
        /// This HUD always reports itself as not paused.
        /// </summary>
        public bool IsPaused
        {
            get { return false; }
        }

        public void Step()
        {
            _view.Refresh(_statusPlayer);

            // The float cast keeps the ratio fractional. For example, 70 of 100 gives 0.7, which
            // is below 0.75, so the button can show once the timer allows.
            _currentHungre = (float)_statusPlayer.Hunger.Value/_statusPlayer.Hunger.Maximum;
            if (_currentHungre < _preloadPercent && !_preloaded)
            {
                _preloaded = true;
            }
            // All three conditions must hold on every step. Otherwise the button is switched off
            // again, so pausing hides it at once.
            if (!_isPaused && _currentHungre < _showButtonPercent && _hunger.Timer >= _hunger.Period)
            {
                _view.HungerRestoringActive(true);
            }
            else
            {
                _view.HungerRestoringActive(false);
            }

            _currentThirst = (float)_statusPlayer.Thirst.Value / _statusPlayer.Thirst.Maximum;
            // _preloaded is shared by both stats, so whichever stat first falls below 0.95 sets
            // it, and it is never cleared here.
            if (_currentThirst < _preloadPercent && !_preloaded)
            {
                _preloaded = true;
            }
            if (!_isPaused && _currentThirst < _showButtonPercent && _thirst.Timer >= _thirst.Period)
            {
                _view.ThirstRestoringActive(true);
            }
            else
            {
                _view.ThirstRestoringActive(false);
            }
        }

        private void OnPause(bool isPaused)
        {
            _isPaused = isPaused;
        }

        private void OnLevelUnload()
        {
            _unloadLevel.Unlisten(OnLevelUnload);
            _pause.Unlisten(OnPause);
        }

        public void ShowHealthPanel(bool show)
        {
            _view.ShowHealthPanel(show);
        }

        private void OnRestoringButton(RestoringType kind, UISimpleButton button)
        {
            // Restore presses are ignored while an activity is in use.
            if (_isUseActivity)
                return;

            switch (kind)
            {
                case RestoringType.Hunger:
                    _currentStatus = _statusPlayer.Hunger;
                    break;
                case RestoringType.Thirst:
                    _currentStatus = _statusPlayer.Thirst;
                    break;
                default:
                    // Any kind other than Hunger or Thirst throws before a video is requested.
                    throw new ArgumentOutOfRangeException("kind", kind, null);
            }

            OnWatch(kind, button);
        }

        private void OnWatch(RestoringType type, UISimpleButton button)
        {
            // The stat to raise is not passed to the callback. OnCompleteVideo uses _currentStatus
            // as last set by OnRestoringButton, while the button and type travel in the closure.
            _advertise.ShowVideo("restoring", result => { OnCompleteVideo(result, button, type); });
        }

        private void OnCompleteVideo(Result result, UISimpleButton button, RestoringType type)
        {
            Debug.Log("[Restore] Result: " + result);

            switch (result)
            {
                case Result.Watched:
                    switch (type)
                    {
                        case RestoringType.Hunger:
                            // A zeroed timer makes Timer >= Period false, so Step hides this
                            // button until the timer reaches the period again.
                            _hunger.Timer = 0;
                            break;
                        case RestoringType.Thirst:
                            _thirst.Timer = 0;
                            break;
                    }
                    // The new value is the current fraction plus 0.25, capped at 1, times the
                    // maximum, then truncated to int. At 30 of 100 this gives 55. At 90 of 100 the
                    // fraction 1.15 is capped and gives 100.
                    _currentStatus.SetValue((int)(_currentStatus.Maximum * Mathf.Min(1f * _currentStatus.Value / _currentStatus.Maximum + _restoringPercent, 1f)));

                    // The event records the Uid of the player's stat that was raised.
                    var properties = new Dictionary<string, object> { { "restoretype", _currentStatus.Uid } };
                    _analytics.Event("player.status.restore", properties);
                    break;

                default:
                    // Any result other than Watched, such as a skipped or failed video, locks the
                    // matching button in the view.
                    ButtonLocked(type);
                    break;
            }
        }

        private void ButtonLocked(RestoringType type)
        {
            switch (type)
            {
                case RestoringType.Hunger:
                    _view.HungerRestoringLocked();
                    break;
                case RestoringType.Thirst:
                    _view.ThirstRestoringLocked();
                    break;
            }
        }
    }
}
