/*
 * Swings a selected pickaxe at whatever lies at the screen centre. IsActual caches the selected
 * cell together with the reach and damage read from ArmsData. Act plays the arm action, and Hit
 * casts the ray when that action calls back.
 */
using DamageSystem;
using DefaultNamespace;
using Survival.Components;
using Survival.Models;
using Survival.Ux;
using Survival.Windows;
using UnityEngine;

namespace Survival.Activities
{
    public class Pickaxe : IActivity
    {
        private readonly Containers.Controllers.StackContainer _container;
        private Containers.Models.Cell _selected;
        private readonly Arms _arms;
        private readonly ArmsData _armsData;
        private readonly ResourcesManager _resourcesManager;
        
        private float _distance;
        private int _damage;

        public Pickaxe(Containers.Controllers.StackContainer container, Arms arms, ArmsData armsData, ResourcesManager resourcesManager)
        {
            _container = container;
            _arms = arms;
            _armsData = armsData;
            _resourcesManager = resourcesManager;
        }
        
        public string Icon => "function_icon_04";
        public int Priority => 200;
        
        /// <summary>
        /// Leaving the default screen clears the cached selection, and the result is false either
        /// way.
        /// </summary>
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

            var isPickaxe = _selected != null && 
                _selected.Thing != null &&
                _selected.Thing.Use == Things.Enums.ThingUse.Pickaxe;

            if (isPickaxe)
            {
                _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                // Reach and damage are looked up by the string form of the item uid and cached for
                // Hit.
                _distance = _armsData.Get(_selected.Thing.Uid.ToString()).Distance;
                _damage = _armsData.Get(_selected.Thing.Uid.ToString()).Damage;
            }
            
            return isPickaxe;
        }
        
        /// <summary>
        /// Reads _selected without a null check, so it expects IsActual to have found a pickaxe
        /// first.
        /// </summary>
        public void Act()
        {
            _arms.Use(_selected.Thing.Use, Hit);
        }

        public bool Check()
        {
            return false;
        }
        
        public void Hit()
        {
            // The ray starts at the main camera's screen centre and is limited to the cached
            // reach. No layer mask is applied, so the first collider on any layer is taken.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width*0.5f, Screen.height*0.5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, _distance))
            {
                var collider = hit.collider;
                if (collider == null)
                    return;

                // Only objects tagged Resources yield anything, to the pickaxe that swung even if a
                // window opened since has dropped the selection; enemies are logged without taking
                // damage.
                if (collider.CompareTag("Resources"))
                    _resourcesManager.Take(collider.GetComponent<ResourcesId>(), Things.Enums.ThingUse.Pickaxe);
                else if (collider.CompareTag("Enemy"))
                    Debug.Log("Damege " + _damage + " " + collider.name);
            }
        }
    }
}
