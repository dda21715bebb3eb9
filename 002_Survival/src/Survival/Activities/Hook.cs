/*
 * Runs the throwing hook as a coroutine-driven state machine. A press starts DoAction, which
 * charges the throw, drops the hook, waits for a collision reported by HookDrawer, then reels the
 * hook back and passes caught items to PickablesManager. State advances None, Drop, DropDone,
 * Collide, Pull, DoPull, PullDone and back to None. OnCollide and OnMiss are HookDrawer callbacks
 * that change the state from outside the coroutine. DisableHook stops the coroutine and restores
 * the arms and belt bar; it runs after a miss, after a finished pull and on entering water, and a
 * miss is also forced on leaving the default screen.
 */
using System;
using System.Collections;
using DefaultNamespace;
using Other;
using Survival.Controllers;
using Survival.Drawers;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Activities
{
    public class Hook : AudioActivity, IActivityLerp
    {
        
        /// <summary>
        /// DoAction polls this value each frame to decide its next step.
        /// </summary>
        private enum State
        {
            None = 0,
            Drop = 1,
            DropDone = 2,
            Collide = 3,
            Pull = 4,
            DoPull = 5,
            PullDone = 6
        }
        
        private State _state;
        private readonly HookDrawer _hook;
        private readonly PickablesManager _pickables;
        private readonly Containers.Controllers.StackContainer _container;
        private Containers.Models.Cell _selected;
        
        private readonly Arms _arms;
        private readonly HideBeltBar _onHideBeltBar;
        private readonly Signals.Swimming _onSwimming;
        private readonly Statistics.Signals.StatisticsAdd _statisticsAdd;
        private readonly TutorialStepDone _tutorialStepDone;
        private readonly UnityHelper _unityHelper;
        private readonly AudioPlayer _audioPlayer;
        
        /// <summary>
        /// Each delegate starts with a handler that unsubscribes itself, so the first invoke leaves
        /// it null and later invokes do nothing.
        /// </summary>
        private Action _hookDrop;
        private Action _hookPull;

        /// <summary>
        /// Charge and reel progress, as returned by HookDrawer.Press: the throw fires once it
        /// reaches 0.99, and the pull completes once it falls to 0.1 or below.
        /// </summary>
        private float _percent;
        private bool _isSwim;

        /// <summary>
        /// Reported by IsUse. It is set by a press and cleared by a miss, by leaving the default
        /// screen, by NotActual and by a completed pull.
        /// </summary>
        private bool _use;
        private bool _isMiss;
        
        /// <summary>
        /// Non-null while DoAction runs; presses are ignored until DisableHook or the end of
        /// DoAction clears it.
        /// </summary>
        private Coroutine _routine;

        public Hook(HookDrawer hook, PickablesManager pickables, Containers.Controllers.StackContainer container,
            Arms arms, HideBeltBar onHideBeltBar, Signals.Swimming onSwimming, ArmsData armsData, AudioPlayer audioPlayer,
            Statistics.Signals.StatisticsAdd statisticsAdd, 
            TutorialStepDone tutorialStepDone,
            UnityHelper unityHelper
        ) : base(armsData, audioPlayer)
        {
            _hook = hook;
            _pickables = pickables;
            _container = container;
            _arms = arms;
            _onHideBeltBar = onHideBeltBar;
            _onSwimming = onSwimming;
            _statisticsAdd = statisticsAdd;
            _tutorialStepDone = tutorialStepDone;
            _unityHelper = unityHelper;
            
            // The drawer reports a collision, with its distance, or a miss.
            _hook.Listen(OnCollide, OnMissEvent);
            _onSwimming.Listen(OnSwimming);
            
            _hookDrop += OnDropHook;
            _hookPull += OnPullHook;
        }

        public string Icon => "function_icon_05";
        public int Priority => 200;
        
        private void OnMissEvent()
        {
            OnMiss();
        }

        /// <summary>
        /// Outside the default screen, Disable cancels any cast and returns false. Otherwise the
        /// selected cell must hold a Hook or a MetalHook, and the arms and audio are refreshed on
        /// every call.
        /// </summary>
        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.Default) return Disable();
            
            _selected = _container.Selected();

            var isHook = _selected != null && 
                         _selected.Thing != null &&
                         (
                             _selected.Thing.Use == Things.Enums.ThingUse.Hook || 
                             _selected.Thing.Use == Things.Enums.ThingUse.MetalHook);
            
            if (isHook)
            {
                _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                UpdateAudioData(_selected.Thing.Uid.Uid);
            }
            
            return isHook;
        }
        
        /// <summary>
        /// Act and Press start the same coroutine; a call made while one is running is ignored.
        /// </summary>
        public void Act()
        {
            if (_routine != null)
                return;
            
            _use = true;
            
            _hookDrop?.Invoke();
            _routine = _unityHelper.StartRoutine(DoAction());
        }

        public bool Check()
        {
            return false;
        }
        
        private void OnDropHook() =>
            _hookDrop -= OnDropHook;

        private void OnPullHook() =>
            _hookPull -= OnPullHook;

        /// <summary>
        /// Gives every caught uid to PickablesManager; an empty catch returns at once.
        /// </summary>
        private void Take()
        {
            var caught = _hook.Take();

            if (caught.Length == 0)
                return;
            
            foreach (var uid in caught)
            {
                _pickables.Take(uid, true);
            }
        }

        /// <summary>
        /// Setting Collide lets DoAction's waiting loop move on to the pull, and the drop distance
        /// is recorded as a statistic.
        /// </summary>
        public void OnCollide(double distance)
        {
            _state = State.Collide;
            PlayRandomActionAudio();
            _statisticsAdd.Fire("hook.dropDistance", distance);
            
            if (Tutorial.UITutorialView.IsStart)
            {
                _tutorialStepDone.Fire("HookDrop");
            }
        }

        /// <summary>
        /// Resets the cycle to None and redraws the held item, if one is still selected.
        /// </summary>
        public void OnMiss()
        {
            _state = State.None;
            _use = false;
            DisableHook();
            if (_selected != null)
                _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
            _hook.Take();
            _isMiss = true;
        }

        /// <summary>
        /// Always returns false, so IsActual can return its result directly.
        /// </summary>
        private bool Disable()
        {
            _use = false;
            
            if (_selected == null)
                return false;

            // Either hook's cast is reset as a miss before the selection is cleared.
            if (_selected.Thing != null && (_selected.Thing.Use == Things.Enums.ThingUse.Hook || _selected.Thing.Use == Things.Enums.ThingUse.MetalHook))
            {   
                OnMiss();
            }
            
            _selected = null;
            
            return false;
        }

        /// <summary>
        /// Entering water takes the catch off the hook without passing it to the pickables, then
        /// resets the hook; leaving the water only records the flag.
        /// </summary>
        private void OnSwimming(bool isSwim)
        {
            _isSwim = isSwim;
            
            if (!_isSwim) return;
            _hook.Take();
            _state = State.None;
            _hook.HookDefaulState();
            DisableHook();
        }
        
        /// <summary>
        /// Clearing the routine handle lets the next press start a new cast; the belt bar stays
        /// hidden while swimming.
        /// </summary>
        private void DisableHook()
        {
            if (_routine != null)
            {
               _unityHelper.StopRoutine(_routine);
               _routine = null;
            }
            
            _arms.Disable();
            if(!_isSwim)
                _onHideBeltBar.Fire(false);
        }
        public bool IsUse()
        {
            return _use;
        }
        /// <summary>
        /// Works like Act but returns 0 as the lerp value.
        /// </summary>
        public float Press()
        {
            if (_routine != null)
                return 0;
            
            _use = true;
            
            _hookDrop?.Invoke();
            _routine = _unityHelper.StartRoutine(DoAction());
            return 0;
        }
        
        /// <summary>
        /// Three phases, each advanced one frame at a time. Charge: on the first pass from None it
        /// sets Drop, starts pressing and hides the belt bar, and _percent rises until it reaches
        /// 0.99; Release then throws the hook.
        /// </summary>
        public IEnumerator DoAction()
        {
          _percent = 0;
          while (_percent < 0.99f)
          {
              if (_state == State.None)
              {
                  _state = State.Drop;
                  _hook.PressStart();
                  _onHideBeltBar.Fire(true);
              }

              _percent = _hook.Press();
              
              yield return 0;
          }
          Release();
          // Waits for OnCollide: Collide becomes Pull on one frame and DoPull on the next, and
          // each change restarts the press. A miss ends the cast through DisableHook, which calls
          // StopRoutine on this routine.
          while (_state != State.DoPull)
          {
              if (_state == State.Collide)
              {
                  _state = State.Pull;
                  _hook.PressStart();
              }
              else if (_state == State.Pull)
              {
                  _hookPull?.Invoke();
                  _state = State.DoPull;
                  _hook.PressStart();
              }
              yield return 0;
          }
          // In DoPull with a positive _percent, Release stops pressing and returns to Pull; the
          // reel loop then turns Pull back into DoPull with a fresh PressStart.
          Release();
          yield return 0;
          
          // Reel: _percent is read from the drawer until it falls to 0.1 or below. For example,
          // starting near 0.99, it must drop under 0.1 while the state is DoPull for the catch to
          // be taken.
          while (_percent > 0.1f)
          {
              if (_state == State.Pull)
              {
                  _hookPull?.Invoke();
                  _state = State.DoPull;
                  _hook.PressStart();
              }
              
              _percent = _hook.Press();
              
              // Completion takes the catch, plays the out sound, stops the routine and redraws the
              // held item. It then sets PullDone, so that Release resets the state to None, clears
              // _use and reports the tutorial step.
              if (_state == State.DoPull && _percent <= 0.1f)
              {
                  Take();
                  PlayRandomOutAudio();
                  DisableHook();
                  if (_selected != null)
                      _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                  _state = State.PullDone;
                  Release();
              }
              yield return 0;
          }

          // Clears the handle when the reel loop ends on its own.
          _routine = null;
        }

        /// <summary>
        /// Advances the cycle after a finished press; states not handled here, such as DropDone,
        /// Collide and Pull, stay unchanged.
        /// </summary>
        public void Release()
        {
            try
            {
                if (_state == State.None) return;

                // _arms.Use plays the arm action and receives _hook.Drop as its callback.
                if (_state == State.Drop)
                {
                    _state = State.DropDone;
                    PlayRandomInAudio();
                    _arms.Use(_selected.Thing.Use, _hook.Drop);
                }
                else if (_state == State.DoPull && _percent > 0f)
                {
                    _hook.StopPress();
                    _state = State.Pull;
                }
                else if (_state == State.PullDone && _percent <= 0.1f)
                {
                    _state = State.None;
                    _use = false;
                    _hook.StopPress();
                    
                    if (Tutorial.UITutorialView.IsStart)
                        _tutorialStepDone.Fire("HookPull");
                }
            }
            catch (NullReferenceException ex)
            {
                // No item selected to throw the hook with: the cast ends as a miss.
                Debug.LogError("[Hook.Release] " + ex.Message);
                OnMiss();
            }
        }

        /// <summary>
        /// Only clears the use flag; a cast already in progress keeps running.
        /// </summary>
        public void NotActual()
        {
            _use = false;
        }
    }
}
