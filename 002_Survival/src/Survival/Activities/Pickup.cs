/*
 * Picks up either the pickable in front of the player or one handed over by the DoPickup signal.
 * IsActual sphere-casts for a PickableComponent within the configured distance and caches it. Act
 * sends ordinary items to PickablesManager and special ones to AddSpecialItem, then announces the
 * pickup and destroys the component.
 */
using System;
using DefaultNamespace;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Windows;
using UnityEngine;

namespace Survival.Activities
{
    public class Pickup : IActivity
    {
        [Serializable]
        public class Settings
        {
            /// <summary>
            /// The layers the sphere cast considers; Distance defaults to 2 units.
            /// </summary>
            public LayerMask RayCastLayer;
            public float Distance = 2f;
        }
        
        private Components.PickableComponent _current;

        private readonly Settings _settings;
        private readonly Caster _caster;
        private readonly PickablesManager _pickables;
        private readonly Signals.AddSpecialItem _addSpecialItem;
        private readonly Signals.GetPickable _getPickable;
        private readonly Signals.DoPickup _doPickup;

        private bool _isCheck;
        
        public Pickup(Settings settings, Caster caster, PickablesManager pickables, 
            Signals.AddSpecialItem addSpecialItem, 
            Signals.GetPickable getPickable,
            Signals.DoPickup doPickup)
        {
            _settings = settings;
            _caster = caster;
            _pickables = pickables;
            _addSpecialItem = addSpecialItem;
            _getPickable = getPickable;
            _doPickup = doPickup;
            
            _doPickup.Listen(ActPickup);
        }
        
        public string Icon => "function_icon_06";
        public int Priority => 1000;

        /// <summary>
        /// The signal path skips the cast and IsActual and acts directly on the given component.
        /// </summary>
        private void ActPickup(Components.PickableComponent component)
        {
            _current = component;
            Act();
        }
        
        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.Default)
                return false;

            _current = _caster.SphereCast<Components.PickableComponent>(_settings.Distance, _settings.RayCastLayer);
            
            _isCheck = _current != null;
            
            return _isCheck;
        }
        
        public void Act()
        {
            // Uses _current without a null check, so it needs either a successful cast or a
            // component from the signal.
            if (!_current.Special)
            {
                _pickables.Take(_current.Uid, true);
            }
            else
            {
                _addSpecialItem.Fire(_current.Uid);
            }
            
            // The instance id is announced before Destroy runs, while the GameObject still exists.
            _getPickable.Fire(_current.gameObject.GetInstanceID());
            _current.Destroy();
            
        }

        public bool Check()
        {
            return _isCheck;
        }
    }
}
