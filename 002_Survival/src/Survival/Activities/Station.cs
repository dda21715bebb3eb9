/*
 * Lets the player open the station component under the crosshair. IsActual casts for a
 * UIStationComponent within the configured distance and caches it, and Act fires OpenStation with
 * that cached component.
 */
using System;
using Survival.Components;
using Survival.Helpers;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;

namespace Survival.Activities
{
    public class Station : IActivity
    {
        [Serializable]
        public class Settings
        {
            public LayerMask RayCastLayer;
            public float Distance = 2f;
        }
        
        private UIStationComponent _current;

        private readonly Settings _settings;
        private readonly Caster _caster;
        private readonly Signals.OpenStation _open;

        private bool _isCheck;
        
        public Station(Settings settings, Caster caster, Signals.OpenStation open)
        {
            _settings = settings;
            _caster = caster;
            _open = open;
        }
        
        public string Icon => "function_icon_06";
        public int Priority => 500;
        
        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.Default)
                return false;

            // The cast runs again on every call, so Act uses the component found by the latest
            // IsActual.
            _current = _caster.Cast<UIStationComponent>(_settings.Distance, _settings.RayCastLayer);
            
            _isCheck = _current != null;
            
            return _isCheck;
        }
        
        public void Act()
        {
            _open.Fire(_current);
        }

        public bool Check()
        {
            return _isCheck;
        }
    }
}
