/*
 * Drives the first-person character each step from joystick input. Move sets a velocity for the
 * Movement view, Footstep plays spaced step or splash sounds, and Look turns the camera; while
 * StopMoving(true) is in effect, only LookLimited runs. Movement happens only while the screen
 * state is ScreenState.Object, and any other state zeroes the velocity once when it arrives. Step
 * also detects when the view starts or stops swimming, fires the belt-bar, swimming and
 * event-message signals on each change, and adds swum distance to statistics in chunks of at least
 * one unit. Initialize sets the squared distance that IsOnIsland compares against.
 */
using System;
using Acme.Joys;
using Acme.Gui.Signals;
using Construct.Model;
using Markers.Models;
using Markers.Signals;
using Spreadsheets.Stepables;
using Statistics.Signals;
using Survival.Signals;
using Survival.Views;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    public class MovementController :  IStepable, IInitializable
    {
        public MovementController(Movement view, MovementControllerSettings movementControllerSettings, JoysPlayerSettings playerSettings, HideBeltBar onHideBeltBar, Swimming onSwimming, ScreenStateChange screenState, StatisticsAdd statisticsAdd, EventMessage eventMessage)
        {
            _onHideBeltBar = onHideBeltBar;
            _onSwimming = onSwimming;
            _screenState = screenState; // Состояния окна
            _statisticsAdd = statisticsAdd;
            _view = view;
            _settings = movementControllerSettings.Settings;
            _player = playerSettings.Joys;
            _eventMessage = eventMessage;
            
            // Subscribed in the constructor, so screen changes are tracked from creation, before
            // Initialize runs.
            _screenState.Listen(OnScreenStateChange);
        }

        private void OnScreenStateChange(ScreenState state)
        {
            _opened = state;
            if (_opened == ScreenState.Object) return;
            // Move returns early outside the Object state, so this is the only place the view is
            // told to stop when a window opens.
            _velocity = Vector3.zero;
            _view.Move(ref _velocity);
        }

        private const float IslandDistance = 350f; // Дистанция до острова
        private readonly JoysPlayer _player;
        
        private readonly Movement _view; // Вид
        
        private readonly Settings _settings; // Настройки
        private readonly HideBeltBar _onHideBeltBar; // Скрыть панель с ресурсами
        private readonly Swimming _onSwimming;
        private readonly ScreenStateChange _screenState; // Состояния окна
        private readonly StatisticsAdd _statisticsAdd;
        private readonly EventMessage _eventMessage;

        private Vector3 _velocity; // Вектор скорости
        private float _nextFootstep;
        private bool _swimming; // Состояние плавания
        private bool _jump; // Состояние прыжка
        private bool _isPause;
        private float _swimDistance; // Состояние преодоленного про плавания пути
        private Vector3 _oldPosition; // Старая позиция
        private ScreenState _opened; // Состояние открытости показа
        private float _sqrIslandDistance; // Расстояние до острова
        private bool _disableMove;
        private float _waterLevel; // Уровень воды
        private void Move() // Метод передвижения
        {
            if (_opened != ScreenState.Object) return;
            
            // Speed choice: swimming off a ladder uses Swiming, otherwise Walk, and more than 200
            // units from the world origin Walk becomes Run. The check compares values, so it also
            // applies while swimming if Swiming equals Walk. With defaults Walk 2, Swiming 1 and
            // Run 4, walking at 250 units gives 4 and swimming there stays 1.
            float speed = _swimming && !_view.UseLadder ? _settings.Swiming : _settings.Walk;
            if (_view.Position.magnitude > 200f && speed == _settings.Walk)
            {
                speed = _settings.Run;
            }

            if (!_view.UseLadder) // Если не лестница
            {
                _velocity.x = _player.Sideways.Value * speed;
                _velocity.z = _player.Straight.Value * speed;
            
                if (_view.Grounded)
                {
                    // A small constant downward velocity while grounded keeps the character
                    // pressed to the ground.
                    _velocity.y = -_settings.AntiBumpFactor;
                    // While swimming and moving, colliders on Layer within Radius are checked, and
                    // the first one lying in a matching direction makes the character jump.
                    if (_swimming && _velocity.sqrMagnitude > 0.0f)
                    {
                        Collider[] result = Physics.OverlapSphere(_view.Position, _settings.Radius, _settings.Layer);
                        if (result != null && result.Length > 0)
                        {
                            foreach (Collider col in result)
                            {
                                // Вычисление на плоскости, расстояние между игроком и барьером
                                var viewPosition = new Vector2(_view.Position.x, _view.Position.z);
                                var colPosition = new Vector2(col.transform.position.x, col.transform.position.z);
                                var toBarrier = colPosition - viewPosition;
                                
                                // Вычисление на плоскости, направление игрока
                                var velocityNow = new Vector2(_velocity.x, _velocity.z);
                                
                                // Вычисление угла между данными векторами, вектор направления и вектор нахождения забора от игрока
                                float angle = Vector2.Angle(toBarrier, velocityNow);
                                if (velocityNow.sqrMagnitude > 0.0f)
                                {
                                    // The angle between the move direction and the barrier
                                    // direction runs from 0 to 180 and triggers a jump in three
                                    // bands: 0 to 30 (heading at it), 60 to 120 (beside it) and
                                    // 150 to 180 (away from it); 45 or 135 does not trigger one.
                                    if (angle <= 30f || (angle >= 60f && angle <= 120f) || angle >= 150f)
                                    {
                                        _velocity.y = _settings.Jump;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            
                // Gravity is applied in the jump step too: with Jump 7, Gravity 20 and deltaTime
                // 0.02, that step moves at 7 − 0.4 = 6.6.
                _velocity.y -= _settings.Gravity * Time.deltaTime;
            }
            else // Лестницы
            {
                // Near the ladder's foot (GroundDistance under 0.4), pulling back moves the
                // character along z with no vertical speed, stepping it off; otherwise Straight
                // climbs up or down on y.
                if (_view.UseLadder && _view.GroundDistance < 0.4 && _player.Straight.Value < 0)
                {
                    _velocity.z = _player.Straight.Value * speed;
                    _velocity.y = 0;
                }
                else
                {
                    _velocity.y = _player.Straight.Value * speed;
                    _velocity.z = 0;
                }
                _velocity.x = _player.Sideways.Value * speed;
            }
            
            _view.Move(ref _velocity);
        }

        private void Footstep() // Метод шага
        {
            // _nextFootstep holds the earliest time of the next sound, so footsteps are spaced by the
            // Footstep or Splash interval.
            if (_view.Grounded && Time.realtimeSinceStartup - _nextFootstep > 0.0f)
            {
                // Only a moving, grounded character makes sound; swimming picks a water clip with
                // Splash spacing, otherwise a raft clip with Footstep spacing.
                if (_view.Velocity.sqrMagnitude > 0.0)
                {
                    AudioClip clip = _swimming ? _settings.GetSwimming() : _settings.GetGround();
                    // With Footstep 0.6, a step at 10.0 s of real time blocks the next one until
                    // after 10.6 s; real time ignores timeScale.
                    _nextFootstep = Time.realtimeSinceStartup + (_swimming ? _settings.Splash : _settings.Footstep);
                    _view.Play(clip);
                }
            }
        }
        
        private void Look() // Метод осмотра
        {
            // Input is scaled by the settings and the player's Sensitivity, and the clamp values
            // bound how far the view can turn.
            _view.Yaw(_player.Yaw.Value * _settings.Yaw * _player.Sensitivity, _settings.YawClamp);
            _view.Pitch(_player.Pitch.Value * _settings.Pitch * _player.Sensitivity, _settings.PitchClamp);
        }
        
        private void LookLimited()
        {
            // Same scaling as Look but with fixed clamps of 30 for yaw and 60 for pitch, used
            // while movement is stopped.
            _view.Yaw(_player.Yaw.Value * _settings.Yaw * _player.Sensitivity, 30);
            _view.Pitch(_player.Pitch.Value * _settings.Pitch * _player.Sensitivity, 60);
        }

        public void StopMoving(bool stop)
        {
            _disableMove = stop;
        }
        
        public void SetPosition(Vector3 position)
        {
            _view.SetPosition(position);
        }
        
        public Vector3 GetPosition()
        {
            // Unity's bool check returns zero once the view object is destroyed.
            return _view ? _view.Position : Vector3.zero;
        }

        public void LookAt(Vector3 position)
        {
            _view.LookAt(position);
        }

        public bool IsOnIsland()
        {
            // Compares squared lengths to avoid a square root: with IslandDistance 350 the
            // threshold is 122500, so a position 360 units from the origin counts as on the
            // island. Before Initialize the threshold is 0 and every position counts.
            return GetPosition().sqrMagnitude >= _sqrIslandDistance;
        }

        [Serializable]
        public class Settings
        {
            public LayerMask Layer;
            
            [SerializeField] private AudioClip[] _water; // Аудио воды
            [SerializeField] private AudioClip[] _raft; // Аудио плота
            [Header("Moving")]
            public float AntiBumpFactor = 0.75f;
            public float Walk = 2f;
            public float Swiming = 1f;
            public float Jump = 7f;
            public float Gravity = 20f;
            public float Radius = 0.5f;
            public float Run = 4f;
            
            [Header("Footsteps")]
            public float Footstep = 0.6f;
            public float Splash = 0.6f;
            [Header("Looking")]
            public float Yaw = 6f;
            public float Pitch = 3f;
            public float YawClamp = 360f;
            public float PitchClamp = 90f;

            public AudioClip GetGround()
            {
                // Random.Range with ints excludes the upper bound, so any clip can be picked; an
                // empty array makes the index fail.
                return _raft[UnityEngine.Random.Range(0, _raft.Length)];
            }
        
            public AudioClip GetSwimming()
            {
                return _water[UnityEngine.Random.Range(0, _water.Length)];
            }
        }

        public void Initialize()
        {
            _waterLevel = _view.WaterLevel();
            _sqrIslandDistance = Mathf.Pow(IslandDistance, 2);
        }

        public bool IsPaused => false;

        public void Step()
        {
            if (!_disableMove)
            {
                Move();
                Footstep();
                Look();
            }
            else
            {
                LookLimited();
            }
            // Swimming state is polled even while movement is stopped, so no transition is missed.
            bool swimming = _view.IsSwimming();
            if (_swimming != swimming) // Если состояние плавания изменилось
            {
                _swimming = swimming;
                _onHideBeltBar.Fire(swimming);
                _onSwimming.Fire(swimming);
                // Resetting the reference point keeps distance moved before the transition out of
                // the swim total.
                _oldPosition = _view.transform.position;
                // Entering water sends DayLight and leaving it sends MoonLight, both under the
                // "Swimming" key.
                EventMessageType eventMessageType = swimming ? EventMessageType.DayLight : EventMessageType.MoonLight;
                _eventMessage.Fire("Swimming", eventMessageType);
            }

            if (_swimming)
            {
                if (_view.transform.position != _oldPosition)
                {
                    _swimDistance += Vector3.Distance(_view.transform.position, _oldPosition);
                    _oldPosition = _view.transform.position;
                }

                // Distance is reported in chunks: steps of 0.4, 0.4 and 0.3 fire 1.1 on the third
                // and restart from 0. A remainder below 1 stays stored after swimming ends.
                if (_swimDistance >= 1f)
                {
                    _statisticsAdd.Fire("player.swimDistance", _swimDistance);
                    _swimDistance = 0;
                }
            }
        }
    }
}
