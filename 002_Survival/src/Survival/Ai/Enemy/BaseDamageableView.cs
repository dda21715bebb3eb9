/*
 * Enemy-side view for damage and markers. Managers give it the model, then ask it to create or
 * remove an enemy marker, whose click sends a hit through the scene's raycast widget, and a pickup
 * marker that opens the body's container. Update rescales and repositions both markers each frame
 * by the player's distance. It also plays the damage sound, runs a once-per-second hit-point
 * restore callback, sinks and bobs bodies with no structure beneath them, and fires a die callback
 * when the matching game timer ends.
 */
using System;
using DamageSystem.Interfaces;
using DefaultNamespace.Survival.Ai.Enemy;
using DG.Tweening;
using Markers.Models;
using Survival.Views;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Enemy
{
    public class BaseDamageableView : MonoBehaviour, IDamage
    {
        /// <summary>
        /// These fields define the marker distance curve. At or below _minDistance markers use
        /// _maxScale and _minDelta, at or beyond _maxDistance they use _minScale and _maxDelta, and
        /// the values are linear in between.
        /// </summary>
        [SerializeField] private float _minDelta;
        [SerializeField] private float _maxDistance = 10f;
        [SerializeField] private float _maxScale = 1f;
        [SerializeField] private float _maxDelta = 1f;
        [SerializeField] private float _minDistance = 5f;
        [SerializeField] private float _minScale = 0.5f;
        [SerializeField] private float _pickupMarkerRiseUnderCorpse = 1f;
        [SerializeField] private AudioClip _getDamageSound;

        public Transform BaseTransform;
        [Inject] protected Markers.Signals.ListenMarker _listenMarker;
        [Inject] protected Markers.Signals.UnlistenMarker _unlistenMarker;
        [Inject] protected Movement _player;
        [Inject] protected global::Survival.Controllers.DropContainerManager _containerManager;
        [Inject] protected Acme.Utils.GameTimer _gameTimer;
        [Inject] protected Installers.EndGameTimer _endGameTimer;

        /// <summary>
        /// Absolute Time.time at which restoring finishes; 0 means no restore is running.
        /// </summary>
        protected float _timeForRestoreHP;
        protected Action<bool> _restoreHP;
        /// <summary>
        /// Time of the last restore tick.
        /// </summary>
        protected float _startTimeRestoreHP;

        protected Marker _markerForPickUp;
        protected Marker _markerForEnemy;
        protected EnemyModel _model;
        /// <summary>
        /// Id of the game timer started for the die animation.
        /// </summary>
        protected int _idDie;
        private AudioSource _audio;
        private Action _dieAnimation;

        protected global::Survival.Widgets.UI.Controll.UIGameWorldRaycast _caster;

        public virtual void OnDamage()
        {
            if (_getDamageSound != null) PlaySound(_getDamageSound);
        }

        public virtual void OnDie()
        {
        }

        public void SetModel(EnemyModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Needs SetModel first. The marker is created and registered once, and later calls reuse
        /// it.
        /// </summary>
        public virtual void CreateMarkerForPickUp()
        {
            if (_model == null)
            {
                Debug.LogError("Set Model for Set Marker");
                return;
            }

            if (_markerForPickUp == null)
            {
                _markerForPickUp = new Marker(_model.Uid + gameObject.GetInstanceID(), "icon_loot_01",
                    transform.position, 6f, new Color(39f / 255f, 167f / 255f, 5f / 255f, 1f),
                    new Color(39f / 255f, 167f / 255f, 5f / 255f, 1f), true, true, true,
                    PickUp);

                _listenMarker.Fire(_markerForPickUp);
            }
        }

        protected void PickUp()
        {
            _containerManager.OpenContainer(gameObject);
        }

        /// <summary>
        /// Built only when none exists. DestroyEnemyMarker clears it so the next call builds a new
        /// marker, which is how the pulse setting can change.
        /// </summary>
        public virtual void CreateEnemyMarker(bool pulse)
        {
            if (_markerForEnemy == null)
            {
                _markerForEnemy = new Marker(_model.Uid + gameObject.GetInstanceID(), _model.Icon, transform.position,
                    0.1f, new Color(212f / 255f, 24f / 255f, 24f / 255f), new Color(212f / 255f, 24f / 255f, 24f / 255f),
                    pulse, 0.66f, () => { _caster.HitEnemy(this); });
                _listenMarker.Fire(_markerForEnemy);
            }
        }

        public void DestroyEnemyMarker()
        {
            if (_markerForEnemy != null)
            {
                _unlistenMarker.Fire(_markerForEnemy);
                _markerForEnemy = null;
            }
        }

        /// <summary>
        /// Removing and clearing the marker lets CreateMarkerForPickUp register a new one later.
        /// </summary>
        public virtual void OnPickup()
        {
            if (_markerForPickUp != null)
            {
                _unlistenMarker.Fire(_markerForPickUp);
                _markerForPickUp = null;
            }
        }

        /// <summary>
        /// Bodies with a Foundation, Station or Default-layer collider within 0.3 units stay put.
        /// Otherwise they sink to y -0.4 over 2.5 seconds and then bob.
        /// </summary>
        public void DrownShallowly()
        {
            var cols = Physics.OverlapSphere(transform.position, 0.3f,
                LayerMask.GetMask("Foundation", "Station", "Default"));
            if (cols.Length == 0)
            {
                transform.DOMoveY(-0.4f, 2.5f)
                    .OnComplete(() =>
                    {
                        Float(0.03f, 1.5f);
                    });
            }
        }

        private void Float(float delta, float time)
        {
            transform.DOMove(transform.position + Vector3.up * delta, time)
                .OnComplete(() =>
                {
                    Float(-delta, time);
                });
        }

        /// <summary>
        /// Stores an absolute end time. Update calls restore(false) on each one-second tick and
        /// restore(true) on the tick that reaches that time. Example at time 10 with 3 seconds:
        /// ticks near 11 and 12 pass false, and the one near 13 passes true and stops.
        /// </summary>
        public void RestoreHP(float timeForRestoreToFull, Action<bool> restore)
        {
            Debug.Log("RESTORE HP");
            _timeForRestoreHP = timeForRestoreToFull + Time.time;
            _startTimeRestoreHP = Time.time;
            _restoreHP = restore;
        }

        /// <summary>
        /// Setting zero makes Update stop restoring without calling the callback.
        /// </summary>
        public void StopRestoreHP()
        {
            _timeForRestoreHP = 0;
        }

        private void PlaySound(AudioClip clip)
        {
            if (_audio == null)
            {
                _audio = GetComponent<AudioSource>();
            }

            if (_audio != null)
            {
                _audio.PlayOneShot(clip);
            }
        }

        protected void Update()
        {
            ShowMarker(_markerForEnemy, Vector3.up);
            ShowMarker(_markerForPickUp, new Vector3(0f, _pickupMarkerRiseUnderCorpse, 0f));
            if (_timeForRestoreHP > 0)
            {
                float elapsed = Time.time - _startTimeRestoreHP;

                // Ticks run on the first frame after a full second, so each one can land up to a
                // frame later.
                if (elapsed >= 1)
                {
                    _startTimeRestoreHP = Time.time;
                    if (_startTimeRestoreHP >= _timeForRestoreHP)
                    {
                        _timeForRestoreHP = 0;
                        _restoreHP(true);
                    }
                    else
                    {
                        _restoreHP(false);
                    }
                }
            }
        }

        /// <summary>
        /// Example with the defaults (5 to 10 units, scale 1 to 0.5, delta 0 to 1): at 7.5 units
        /// the scale is 0.75 and the offset is 0.5 along up. If the two distances are equal, the
        /// outer branches cover every distance and the division is never reached.
        /// </summary>
        private void ShowMarker(Marker marker, Vector3 up)
        {
            if (marker != null)
            {
                float scale, delta;
                float d = Vector3.Distance(_player.Position, transform.position);
                if (d <= _minDistance)
                {
                    scale = _maxScale;
                    delta = _minDelta;
                }
                else if (d >= _maxDistance)
                {
                    scale = _minScale;
                    delta = _maxDelta;
                }
                else
                {
                    scale = (-(_minScale - _maxScale) * d - (_maxDistance * _maxScale - _minDistance * _minScale)) /
                            (_minDistance - _maxDistance);
                    delta = (-(_maxDelta - _minDelta) * d - (_maxDistance * _minDelta - _minDistance * _maxDelta)) /
                            (_minDistance - _maxDistance);
                }

                marker.Scale = scale;
                // The marker follows BaseTransform, while the distance is measured from this
                // transform.
                marker.Position = BaseTransform.position + up * delta;
            }
        }

        /// <summary>
        /// The callback runs only through the game-timer end signal, and without a callback no
        /// timer starts.
        /// </summary>
        public void StartDieAnimation(string trigger, float delay, Action endAnimation = null)
        {
            Animator animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetTrigger(trigger);
            }

            if (endAnimation != null)
            {
                _idDie = _gameTimer.Start(delay, true);
                _dieAnimation = endAnimation;
            }
        }

        /// <summary>
        /// Looks up the scene's raycast widget, which the enemy marker's click action uses.
        /// </summary>
        private void Start()
        {
            _endGameTimer.Listen(OnEndDieAnimation);
            _caster = FindObjectOfType<global::Survival.Widgets.UI.Controll.UIGameWorldRaycast>();
        }

        /// <summary>
        /// Unsubscribing pairs with Start so the end-timer signal never calls into a destroyed
        /// view.
        /// </summary>
        private void OnDestroy()
        {
            _endGameTimer.Unlisten(OnEndDieAnimation);
        }

        /// <summary>
        /// Ignores every timer except the one started by StartDieAnimation.
        /// </summary>
        private void OnEndDieAnimation(int timerId)
        {
            if (timerId == _idDie)
            {
                _dieAnimation();
            }
        }
    }
}
