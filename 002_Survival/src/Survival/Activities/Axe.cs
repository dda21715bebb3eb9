/*
 * Axe activity with two roles: striking enemies and dismantling placed constructions. IsActual, in
 * play with an axe selected, draws the arms and loads range and damage from the weapon model.
 * Check casts from the screen centre for an enemy and caches the result. Press starts the arm
 * animation, passing the start-phase sound and Hit as callbacks. Hit damages the cached enemy, or
 * otherwise counts repeated hits on one construction; on the third hit in a row it removes the
 * construction and refunds half of each recipe ingredient.
 */
using System.Linq;
using Construct.Model;
using Containers.Controllers;
using Containers.Models;
using DamageSystem;
using Other;
using Setting.Models;
using Survival.Signals;
using Survival.Weapon.Models;
using Survival.Windows;
using Things.Enums;
using Things.Models;
using UnityEngine;
using AudioPlayer = Other.AudioPlayer;
using Random = UnityEngine.Random;

namespace Survival.Activities
{
    public class Axe : Weapon, IActivityLerp
    {
        private readonly StackContainer _container;
        private Cell _selected;
        private readonly Arms _arms;
        private readonly Builder _building;
        private readonly Items _itemsDB;
        private readonly WeaponModels _weaponsDB;
        private readonly AddItem _addItem;
        private readonly DamageManager _damageManager;
        private readonly GameSettings _settings;

        /// <summary>
        /// _buildUid and _hitCount track consecutive hits on one construction. Hitting a different
        /// construction restarts the count.
        /// </summary>
        private string _buildUid;
        private int _hitCount;

        /// <summary>
        /// Layers that can be dismantled. Check uses its own enemy mask instead.
        /// </summary>
        private int _layerMask;

        private float _range;
        private float _damageMin;
        private float _damageMax;

        private Collider _coll;
        /// <summary>
        /// Result of the last Check. Hit relies on it and on the collider cached in _coll rather
        /// than casting again for enemies.
        /// </summary>
        private bool _isCheck;

        private WeaponModel _model;

        public Axe(StackContainer container, Arms arms, Builder building, Items itemsDB, AudioPlayer audioPlayer, DamageManager damageManager, GameSettings settings, Models.ArmsData armsData, AddItem addItem) : base(armsData, audioPlayer)
        {
            this._container = container;
            this._arms = arms;
            this._building = building;
            this._itemsDB = itemsDB;
            this._addItem = addItem;
            this._damageManager = damageManager;
            this._settings = settings;

            _layerMask = LayerMask.GetMask("Default", "Foundation", "Station", "Wall");
        }

        public string Icon { get { return "function_icon_04"; } }
        public int Priority { get { return 601; } }

        /// <summary>
        /// Range and damage are reloaded from the weapon model on every poll while an axe is
        /// selected. In play without an axe, _selected keeps the cell just read; only non-play
        /// states clear it.
        /// </summary>
        public bool IsActual(ScreenState state)
        {
            switch (state)
            {
                case ScreenState.Play:
                    _selected = _container.Selected();
                    var result = _selected != null &&
                                 _selected.Thing != null &&
                                 _selected.Thing.Use == ThingUse.Axe;
                    if(result)
                    {
                        _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);

                        _model = GetWeapon(_selected.Thing.Uid.Uid);
                        _range = _model.Range;
                        _damageMin = _model.MinDamage;
                        _damageMax = _model.MaxDamage;
                    }
                    return result;
                default:
                    if (_selected == null)
                        break;
                    _selected = null;
                    break;
            }

            return false;
        }

        public void Act()
        {
            Press();
        }

        public bool Check()
        {
            // The ray goes through the screen centre, where the crosshair sits.
            Ray ray = UnityEngine.Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            RaycastHit hit;

            // Default is in the mask so that scenery can block the ray, but only a collider tagged
            // Enemy makes Check succeed.
            if (Physics.Raycast(ray, out hit, _range, LayerMask.GetMask("Enemy", "Default")))
            {
                _coll = hit.collider;

                if(_coll != null && _coll.CompareTag("Enemy"))
                {
                    _isCheck = true;
                    return true;
                }
            }

            _isCheck = false;
            return false;
        }

        /// <summary>
        /// Passed to Arms.Use as the action callback. It acts on the state left by the most recent
        /// Check.
        /// </summary>
        public void Hit()
        {
            if (_isCheck)
            {
                // The float overload of Random.Range, so damage lies between the model's minimum
                // and maximum, both inclusive.
                var damage = Random.Range(_damageMin, _damageMax);
                _damageManager.DoDamage(_coll.gameObject, damage);

                //Включаем аудио при попадании
                PlayRandomActionAudio();

                //Включаем вибрацию при попаданни в зомби
                _settings.HandleVibration();

                // An enemy hit ends here, so one swing never both damages and dismantles.
                return;
            }

            Ray ray = UnityEngine.Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            RaycastHit hit;
            // Building hits reach twice the weapon range and ignore trigger colliders.
            if (Physics.Raycast(ray, out hit, _range * 2f, _layerMask, QueryTriggerInteraction.Ignore))
            {
                var collider = hit.collider;
                if (collider != null)
                {
                    Debug.Log("Collider name = " + collider.name);

                    var parentObj = GetParentObject(hit.transform);
                    if (parentObj == null)
                        return;

                    var build = parentObj.GetComponent<ConstructionInstance>();
                    if (build == null)
                        return;

                    // Worked example on construction B: the first hit finds _buildUid differs,
                    // sets it to B and resets the count to 0. The second hit raises the count to
                    // 1. The third raises it to 2, which meets the second condition and removes B.
                    if (_buildUid == build.Uid && _hitCount < 2)
                    {
                        _hitCount++;
                    }

                    if (_buildUid == build.Uid && _hitCount >= 2)
                    {
                        var recipe = _itemsDB.GetRecipe(build.Element);
                        // The refund happens only when removal succeeds and a recipe exists. The
                        // counter is reset either way.
                        if (_building.RemoveObject(build.Uid) && recipe != null)
                        {
                            var ingredients = recipe.Ingredients.Where(i =>
                                !string.IsNullOrEmpty(i.Thing.Uid));

                            foreach (var ingredient in ingredients)
                            {
                                // Half of each ingredient, rounded up: 5 gives 3, 1 gives 1.
                                // Ingredients with an empty thing uid were filtered out above.
                                var perfectAmount = Mathf.CeilToInt(ingredient.Amount / 2f);
                                _addItem.Fire(ingredient.Thing.Uid, perfectAmount);
                            }
                        }

                        DropCount(string.Empty);
                    }
                    else
                    if (_buildUid != build.Uid)
                    {
                        DropCount(build.Uid);
                    }

                    
                }
            }
        }

        private void DropCount(string uid)
        {
            _buildUid = uid;
            _hitCount = 0;
        }

        /// <summary>
        /// Climbs from the hit transform to the ancestor sitting directly under an object tagged
        /// BuildFoundation. Returns null if the chain reaches the scene root first; the hit
        /// transform itself is returned if its parent is already the foundation.
        /// </summary>
        private Transform GetParentObject(Transform child)
        {
            var current = child;

            if (current == null || current.parent == null)
                return null;

            while (!current.parent.CompareTag("BuildFoundation"))
            {
                current = current.parent;

                if (current == null || current.parent == null)
                    return null;
            }

            return current;
        }

        #region IActivityLerp
        /// <summary>
        /// Set by Press and cleared by Release or NotActual.
        /// </summary>
        private bool _isUse;

        public bool IsUse()
        {
            return _isUse;
        }
        public float Press()
        {
            _isUse = true;
            // Needs _selected, which IsActual sets in play; Press is not meant to run before a
            // successful IsActual.
            _arms.Use(_selected.Thing.Use, Hit, PlayRandomInAudio);
            return 0f;
        }
        public void Release()
        {
            _isUse = false;
        }

        public void NotActual()
        {
            _isUse = false;
        }
        #endregion
    }
}
