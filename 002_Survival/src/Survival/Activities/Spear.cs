/*
 * A melee spear attack. IsActual detects a selected spear, loads its weapon model for range and
 * damage, and counts new spear selections. Check raycasts from the screen centre and remembers an
 * enemy collider. Press plays the arm action, whose callbacks play the swing sound and call Hit,
 * which damages the remembered collider if the last Check succeeded.
 */
using System;
using DamageSystem;
using DefaultNamespace;
using Setting.Models;
using Statistics.Signals;
using Survival.Models;
using Survival.Signals;
using Survival.Weapon.Models;
using Survival.Windows;
using UnityEngine;
using AudioPlayer = Other.AudioPlayer;

namespace Survival.Activities
{
    public class Spear : Weapon, IActivityLerp
    {
        private readonly Containers.Controllers.StackContainer _container;
        private Containers.Models.Cell _selected;
        private readonly Arms _arms;
        private readonly GameSettings _settings;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly DamageManager _damageManager;
        
        private float _range;
        private float _damageMin;
        private float _damageMax;
        /// <summary>
        /// Covers the Enemy and Default layers, so a collider on Default can block the ray before
        /// it reaches an enemy.
        /// </summary>
        private int _layerMask;
        private Collider _coll;
        
        private bool _isCheck;

        private WeaponModel _model;
        private bool _isUse;
        /// <summary>
        /// The cell seen on the previous IsActual call, so the statistic is counted only when the
        /// selection changes.
        /// </summary>
        private Containers.Models.Cell _alreadySelected;

        public Spear(Containers.Controllers.StackContainer container, Arms arms, ArmsData armsData, AudioPlayer audioPlayer,
            GameSettings settings, DamageManager damageManager, StatisticsAdd statisticsAdd) : base(armsData, audioPlayer)
        {
            _container = container;
            _arms = arms;
            _settings = settings;
            _statisticsAdd = statisticsAdd;
            _damageManager = damageManager;
            _layerMask = LayerMask.GetMask("Enemy", "Default");
        }

        public string Icon => "function_icon_04";
        public int Priority => 600;

        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.Default)
            {
                if (_selected == null)
                    return false;

                _selected = null;
                return false;
            }
            
            _selected = _container.Selected();

            var isSpear = _selected != null && 
                         _selected.Thing != null &&
                         _selected.Thing.Use == Things.Enums.ThingUse.Spear;

            if (isSpear)
            {
                _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                UpdateAudioData(_selected.Thing.Uid.Uid);

                // Range and damage bounds are read again on every call, from the model returned by
                // GetWeapon.
                _model = GetWeapon(_selected.Thing.Uid.Uid);
                _range = _model.Range;
                _damageMin = _model.MinDamage;
                _damageMax = _model.MaxDamage;

                // Counts once per change of selection. Switching to another item and back to the
                // spear counts again, because _alreadySelected is overwritten even when the cell
                // holds no spear.
                if (_alreadySelected != _selected)
                {
                    _statisticsAdd.Fire("player.get.spear", 1.0);
                }
            }

            _alreadySelected = _selected;
            
            return isSpear;
        }

        public void Act()
        {
            Press();
        }

        /// <summary>
        /// Only a first hit tagged Enemy counts; hitting anything else leaves _coll pointing at
        /// that collider with _isCheck false.
        /// </summary>
        public bool Check()
        {
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width*0.5f, Screen.height*0.5f, 0));
            
            if (Physics.Raycast(ray, out RaycastHit hit, _range, _layerMask))
            {
                _coll = hit.collider;
                if (_coll != null && _coll.CompareTag("Enemy"))
                {
                    _isCheck = true;
                    return true;
                }
            }

            _isCheck = false;
            return false;
        }
        
        /// <summary>
        /// Uses the result of the last Check instead of casting a new ray, so the target is
        /// whatever was under the crosshair at that time. Damage is a float drawn from min to max
        /// inclusive; for example, bounds of 10 and 20 can give 14.3.
        /// </summary>
        private void Hit()
        {
            if (_isCheck)
            {
                float damage = UnityEngine.Random.Range(_damageMin, _damageMax);
                if (_coll != null)
                {
                    _damageManager.DoDamage(_coll.gameObject, damage);
                }
                PlayRandomActionAudio();
                _settings.HandleVibration();
            }
        }

        public bool IsUse()
        {
            return _isUse;
        }

        public float Press()
        {
            _isUse = true;
            // Hit and the swing sound run as callbacks of the arm action.
            _arms.Use(_selected.Thing.Use, Hit, PlayRandomInAudio);
            return 0;
        }

        /// <summary>
        /// Only resets the flag; an action that has already started still calls Hit.
        /// </summary>
        public void Release()
        {
            _isUse = false;
        }

        public void NotActual()
        {
            _isUse = false;
        }
    }
}
