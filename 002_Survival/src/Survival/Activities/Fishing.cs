/*
 * Fishing-rod activity, run as a three-state machine: None, Action (cast in progress) and Collide
 * (bobber in water). Act in None casts: it hides the belt bar, plays the start sound and passes
 * the drawer's Drop to the arm animation. The drawer's collide callback moves to Collide; its miss
 * callback resets and shows a message. Bobber callbacks end the catch through Take, which adds a
 * fish on success. Swimming always resets the machine and blocks casting.
 */
using Containers.Controllers;
using Containers.Models;
using Acme.Gui.Signals;
using Survival.Drawers;
using Survival.Signals;
using Survival.Windows;
using Survival.Windows.Panels;
using System;
using Other;
using Statistics.Signals;
using Things.Enums;
using UnityEngine;

namespace Survival.Activities
{
    public class Fishing : AudioActivity, IActivityLerp
    {
        /// <summary>
        /// Current phase. IsUse reports any phase other than None as in use.
        /// </summary>
        private State _state;
        private readonly FishingDrawer _fishing;
        private readonly StackContainer _container;
        private Cell _selected;
        private readonly Arms _arms;
        private readonly Signals.Swimming _onSwimming;
        private readonly HideBeltBar _onHideBeltBar;
        private readonly HudFishingBobber _bobber;
        private readonly EventMessage _eventMessage;
        private readonly Pause _pause;
        private readonly AddItem _addItem;
        private readonly StatisticsInc _statisticsInc;

        public Fishing(FishingDrawer fishing, StackContainer container, Arms arms, Signals.Swimming onSwimming, HideBeltBar onHideBeltBar, Models.ArmsData armsData, AudioPlayer audioPlayer, HudFishingBobber bobber, EventMessage eventMessage, StatisticsInc statisticsInc, AddItem addItem, Pause pause) : base(armsData, audioPlayer)
        {
            this._fishing = fishing;
            this._container = container;
            this._arms = arms;
            this._onSwimming = onSwimming;
            this._onHideBeltBar = onHideBeltBar;
            this._bobber = bobber;
            this._eventMessage = eventMessage;
            this._pause = pause;
            this._addItem = addItem;
            this._statisticsInc = statisticsInc;

            // The bobber's click callback ends fishing with its result. The catch callback only
            // updates what Check reports.
            _bobber.OnClickAction += Take;
            _bobber.OnCatchAction += Catch;
            _onSwimming.Listen(OnSwimming);
            _pause.Listen(OnPause);
        }

        public string Icon { get { return "function_icon_05"; } }
        public int Priority { get { return 200; } }

        float timer = 0f;
        bool _isSwim;
        /// <summary>
        /// Any swimming change resets the state and hides the fishing drawing; Act does nothing
        /// while swimming.
        /// </summary>
        void OnSwimming(bool isSwim)
        {
            _isSwim = isSwim;
            _state = State.None;
            _fishing.Disable();
        }

        bool _isCheck;
        /// <summary>
        /// Outside play with a rod selected, Disable runs once and clears _selected, so later polls
        /// skip it.
        /// </summary>
        public bool IsActual(ScreenState state)
        {
            switch (state)
            {
                case ScreenState.Play:
                    _selected = _container.Selected();
                    var result = _selected != null &&
                                _selected.Thing != null &&
                                _selected.Thing.Use == ThingUse.FishingRod;
                    if (result)
                    {
                        _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                        // Loads the rod's sound groups; the lookup only reruns when the item uid
                        // changes.
                        UpdateAudioData(_selected.Thing.Uid.Uid);
                    }
                    return result;
                default:
                    if (_selected == null)
                        break;
                    Disable();
                    break;
            }
            return false;
        }

        /// <summary>
        /// Also called from IsActual. Besides resetting the state, it hides the arms and clears the
        /// cached selection.
        /// </summary>
        public void Disable()
        {
            _state = State.None;
            if (_fishing != null)
                _fishing.Disable();

            _arms.Disable();

            _selected = null;
        }

        public void Act()
        {
            if (!_isSwim)
            {
                // The drawer callbacks are re-registered on every Act while not swimming, whatever
                // the current state.
                _fishing.Listen(OnCollide, OnMiss);

                switch (_state)
                {
                    case State.None:
                        _state = State.Action;
                        _onHideBeltBar.Fire(true);
                        PlayRandomInAudio();
                        // Drop is the arm animation's action, so the line is thrown as part of the
                        // casting animation.
                        _arms.Use(_selected.Thing.Use, _fishing.Drop);
                        break;
                    // Presses during a cast are ignored.
                    case State.Action:
                        break;
                    // Acting while the bobber is in the water ends fishing with no fish. Only the
                    // bobber's own click callback can pass a successful result.
                    case State.Collide:
                        _bobber.Act();
                        Take(false);
                        break;
                }
            }
        }

        void Catch(bool cond)
        {
            _isCheck = cond;
        }

        public bool Check()
        {
            return _isCheck;
        }

        /// <summary>
        /// Resets to None and redraws the rod. It needs _selected to be set. A true result adds one
        /// FishFresh and increments the catch statistic.
        /// </summary>
        void Take(bool result)
        {
            _state = State.None;
            PlayRandomOutAudio();
            _onHideBeltBar.Fire(false);
            _arms.Disable();
            _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
            _fishing.Disable();

            if (result)
            {
                _addItem.Fire("FishFresh", 1);
                _statisticsInc.Fire("player.fishCaught");
            }
        }

        /// <summary>
        /// Reached through the drawer when the cast lands; it starts the bobber's fishing phase.
        /// </summary>
        void OnCollide()
        {
            _state = State.Collide;
            PlayRandomActionAudio();
            _bobber.OnFishing();
        }

        /// <summary>
        /// A failed cast restores the rod and belt bar, then shows the distance message on a timer.
        /// </summary>
        void OnMiss()
        {
            _state = State.None;
            _arms.Disable();
            _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
            _fishing.Disable();
            _onHideBeltBar.Fire(false);
            _eventMessage.Fire("RodNotEnoughDistance", EventMessageType.Timer);
        }

        void OnPause(bool pause)
        {
        }

        public bool IsUse()
        {
            return _state != State.None;
        }
        /// <summary>
        /// Press, Release and NotActual do nothing; fishing is driven by Act and the callbacks
        /// instead.
        /// </summary>
        public float Press()
        {
            return 0f;
        }
        public void Release()
        {
        }

        public void NotActual()
        {
        }

        enum State { None, Action, Collide }
    }
}
