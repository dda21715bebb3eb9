/*
 * Runs a shark's attack phase and reports its end through the EnemyActionDone signal, tagged with
 * the stored uid. MeleeAttack picks a mode. In the raft modes Update counts down to RaftDestroy
 * while shaking the camera, looping the attack sound and vibrating. In the player mode it fires
 * the damage signals once and ends after a delay derived from a rate. Pause and Resume freeze
 * tweens, animator and audio, and push the stored start times forward by the paused span. Stop or
 * tutorial completion arms a timer that later fires another Done once the player is near the
 * origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Construct.Model;
using DG.Tweening;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using Quests;
using Setting.Models;
using Survival.Ai.Enemy.Interfaces;
using Survival.Controllers;
using Survival.Signals;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace DefaultNamespace.Survival.Ai.EnemyShark
{
    public class SharkAttack : MonoBehaviour, IEnemyAttack, IEnemyAct
    {
        /// <summary>
        /// Whole seconds that StartTimerForNextAttack adds to Time.time before Update may fire the
        /// follow-up Done.
        /// </summary>
        [SerializeField] private int _delayForNextAttack;
        [SerializeField] private AudioClip _hrumHrumRaft;
        [SerializeField] private AudioClip _destroyRaft;
        [SerializeField] private LayerMask _layerForAttack;
        /// <summary>
        /// Raft-attack length in seconds for the "normal" mode; CheckParameters copies it into
        /// _destroyTimer.
        /// </summary>
        [SerializeField] private float _timeForDestroyRaft;
        [Inject] private GameSettings _settings;
        [Inject] private EnemyActionDone _enemyActionDone;
        [Inject] private Damage _damage;
        [Inject] private DamageWithPosition _damageWithPosition;
        [Inject] private MovementController _player;
        [Inject] private TutorialDone _tutorialDone;
        [Inject] private TutorialManager _tutorialManager;
        private Animator _animator;
        private Animator _cameraAnimator;
        private AudioSource _audioSource;
        private float _destroyTimer;
        /// <summary>
        /// Time.time at which a raft attack began. Zero means none is running, and Update, Pause
        /// and Resume all test it against zero.
        /// </summary>
        private float _startDestroy;
        /// <summary>
        /// Next Time.time at which shaking and vibration are refreshed; Update spaces refreshes 4
        /// seconds apart.
        /// </summary>
        private float _vibrateTime;
        /// <summary>
        /// Absolute time after which the follow-up Done may fire; zero disables it.
        /// </summary>
        private float _timerForNextAttack;
        private bool _isPause;
        private float _pauseTime;
        private bool _isPlayerAttack;
        /// <summary>
        /// Time.time after which a player attack reports Done.
        /// </summary>
        private float _timeToNextPlayerAttack;
        /// <summary>
        /// Damage still to deal. Update fires it on the next frame and then zeroes it, so each
        /// player attack deals damage exactly once.
        /// </summary>
        private int _damageToPlayer;
        private string _uid;

        /// <summary>
        /// Fetches the Animator on first use and caches it.
        /// </summary>
        private Animator GetAnimator()
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }

            return _animator;
        }

        /// <summary>
        /// parameters[0] is the mode; "player" also needs the damage as an integer in parameters[1]
        /// and a rate in parameters[2]. CheckParameters must run before the _isPlayerAttack test
        /// because it sets that flag, so shaking and looping sound start only for raft modes.
        /// </summary>
        public void MeleeAttack(params string[] parameters)
        {
            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
            }

            CheckParameters(parameters);
            GetAnimator().SetBool("Attack", true);
            if (!_isPlayerAttack)
            {
                SetScreenAnim(true);
                EnableSound(true);
            }
        }

        public void Listen()
        {
            _tutorialDone.Listen(OnTutorialDone);
        }
        public void Unlisten()
        {
            _tutorialDone.Unlisten(OnTutorialDone);
        }

        private void OnTutorialDone()
        {
            StartTimerForNextAttack();
        }

        /// <summary>
        /// Clears both attack modes, stops shaking and sound, then arms the follow-up timer.
        /// </summary>
        public void Stop()
        {
            _startDestroy = 0;
            _isPlayerAttack = false;
            SetScreenAnim(false);
            EnableSound(false);
            StartTimerForNextAttack();
        }

        public void Pause()
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // destroyed shark returns here untouched.
            if ((this == null) || (this.gameObject == null) ||
                (this.gameObject.transform == null)) return;
            
            if (_isPause) return;
            this.transform.DOPause();
            _isPause = true;
            if (_audioSource != null)
            {
                _audioSource.Pause();
            }

            SetScreenAnim(false);
            GetAnimator().speed = 0;
            _pauseTime = Time.time;
            // If the player is more than 250 units from the world origin when a raft attack is
            // paused, the raft piece is destroyed at once instead of the countdown freezing.
            if (_startDestroy > 0)
            {
                if (_player.GetPosition().magnitude > 250)
                {
                    _startDestroy = 0;
                    RaftDestroy();
                }
            }
        }

        public void Resume()
        {
            if (!_isPause) return;
            this.transform.DOTogglePause();
            GetAnimator().speed = 1;
            _isPause = false;
            if (_audioSource != null)
            {
                _audioSource.UnPause();
            }

            if (_startDestroy > 0)
            {
                // Shifts the start by the paused span so the remaining time is kept. Example:
                // start 10, timer 12, paused at 20 (2 s left), resumed at 25 gives start 15 and
                // end 27, still 2 s away.
                _startDestroy += Time.time - _pauseTime;
                SetScreenAnim(true);
            }

            if (_isPlayerAttack)
            {
                // Pushes the player-attack deadline forward by the paused span in the same way.
                _timeToNextPlayerAttack += Time.time - _pauseTime;
            }
        }

        /// <summary>
        /// An unrecognised mode leaves the previous state unchanged; missing or malformed numbers
        /// make the Parse calls throw.
        /// </summary>
        private void CheckParameters(string[] parameters)
        {
            switch (parameters[0])
            {
                case "tutorial":
                    // A huge duration keeps the tutorial attack from ending through the timer.
                    _destroyTimer = 100000000;
                    _isPlayerAttack = false;
                    _startDestroy = Time.time;
                    break;
                case "normal":
                    _destroyTimer = _timeForDestroyRaft;
                    _isPlayerAttack = false;
                    _startDestroy = Time.time;
                    break;
                case "player":
                    _isPlayerAttack = true;
                    _damageToPlayer = Int32.Parse(parameters[1]);
                    // The delay is one over the rate, e.g. "2" ends the attack 0.5 s after now.
                    _timeToNextPlayerAttack = 1 / float.Parse(parameters[2]) + Time.time;
                    break;
                    
            }
        }

        public void StartTimerForNextAttack()
        {
            _timerForNextAttack = Time.time + _delayForNextAttack;
        }

        public void SetUid(string uid)
        {
            _uid = uid;
        }

        public void StartAnimation(string trigger, Action endAnimation = null)
        {
            
        }

        private void SetScreenAnim(bool cond)
        {
            if (_cameraAnimator == null)
            {
                _cameraAnimator = Camera.main.GetComponent<Animator>();
            }
            // The main camera's Animator is fetched once; its "Shaking" bool drives the screen
            // shake.
            _cameraAnimator.SetBool("Shaking", cond);
        }

        private void Update()
        {
            if (_isPause) return;
            if (_startDestroy > 0)
            {
                // Elapsed time past the start plus the duration ends the attack; otherwise the
                // shake and vibration refresh is checked.
                if (_startDestroy + _destroyTimer < Time.time)
                {
                    _startDestroy = 0;
                    RaftDestroy();
                }else if (_vibrateTime < Time.time)
                {
                    if (_settings != null)
                    {
                        // Vibration runs only when settings were injected and the player is within
                        // 250 units of the origin; the shake below follows the same distance test.
                        if (_player.GetPosition().magnitude< 250)
                        {
                            _settings.HandleVibration();
                        }
                    }

                    SetScreenAnim(_player.GetPosition().magnitude < 250);
                    _vibrateTime = Time.time + 4;
                }
            }

            if (_isPlayerAttack)
            {
                // Damage goes out on the first frame of a player attack; later frames only wait
                // for the deadline.
                if (_damageToPlayer != 0)
                {
                    _damage.Fire("Shark", _damageToPlayer);
                    _damageWithPosition.Fire("Shark", _damageToPlayer, transform.position);
                    _damageToPlayer = 0;
                }
                else if (Time.time > _timeToNextPlayerAttack)
                {
                    _isPlayerAttack = false;
                    _enemyActionDone.Fire(_uid, TypeEndAction.Done);
                }
            }
            
            // Requires the timer to be armed and passed, and no player attack running. Zeroing the
            // timer makes this Done fire only once per arming.
            if (_timerForNextAttack != 0 && _timerForNextAttack < Time.time && !_isPlayerAttack)
            {
                if (_player.GetPosition().magnitude < 150 && TutorDone())
                {
                    _timerForNextAttack = 0;
                    _enemyActionDone.Fire(_uid, TypeEndAction.Done);
                }
            }
        }

        private bool TutorDone()
        {
            // A missing tutorial JSON counts as the tutorial not being done.
            return _tutorialManager.GetJson() != null && _tutorialManager.GetJson().IsTutorialDone;
        }

        private void RaftDestroy()
        {
            // Uses the AudioSource cached by MeleeAttack or EnableSound.
            _audioSource.PlayOneShot(_destroyRaft);
            _enemyActionDone.Fire(_uid, TypeEndAction.Done);
        }

        /// <summary>
        /// Looks 1.8 units around the shark on the attack layers and keeps only colliders whose y
        /// is exactly 0. It returns the nearest one's ConstructionInstance, which is null if that
        /// object lacks the component. With no hit it logs and returns null.
        /// </summary>
        public ConstructionInstance GetNearObject()
        {
            
            Collider[] hits = Physics.OverlapSphere(transform.position, 1.8f, _layerForAttack);
            if (hits.Length > 0)
            {
                List<Collider> pieces = hits.ToList().FindAll(f => f.transform.position.y == 0);
                var orderedEnumerable = pieces.OrderBy(f => Vector3.Distance(f.transform.position, transform.position));
                Collider nearest = orderedEnumerable.FirstOrDefault();

                if (nearest != null)
                {
                    return nearest.GetComponent<ConstructionInstance>();
                }
            }
            
            Debug.Log("[SharkAttack] Error find object for destroy");
            return null;
        }

        private void EnableSound(bool enable)
        {
            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
            }

            if (_audioSource == null)
            {
                return;
            }

            // Enabling loops the attack clip; disabling clears looping and stops the source.
            if (enable)
            {
                _audioSource.clip = _hrumHrumRaft;
                _audioSource.loop = true;
                _audioSource.Play();
            }
            else
            {
                _audioSource.loop = false;
                _audioSource.Stop();
            }
        }
    }
}
