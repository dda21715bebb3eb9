/*
 * Boat activity. In play, it casts from the player for a UIBoatComponent within the configured
 * distance and layers, and counts as actual while one is found. Act opens the attention popup
 * through Transitions with the key "NoINternet". Check reports the result of the last cast.
 */
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Survival.Components;
using Survival.Helpers;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Survival.Activities
{
    public class Boat : IActivity
    {
        private UIBoatComponent _current;
        private readonly Settings _settings;
        private readonly Caster _caster;
        private readonly Transitions _transitions;

        public Boat(Settings settings, Caster caster, Transitions transitions)
        {
            _settings = settings;
            _caster = caster;
            _transitions = transitions;
        }

        public string Icon { get { return "function_icon_06"; } }
        public int Priority { get { return 500; } }

        bool _isCheck;
        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.Play)
            {
                return false;
            }

            // The cast runs on every play-state poll, so the boat must stay in view to keep the
            // activity available.
            _current = _caster.Cast<UIBoatComponent>(_settings.Distance, _settings.RayCastLayer);

            // Outside play, _isCheck keeps its last value, because the early return above skips
            // this line.
            _isCheck = _current != null;

            return _isCheck;
        }

        public void Act()
        {
            _transitions.NoInternet.Fire("NoINternet");
        }

        public bool Check()
        {
            return _isCheck;
        }

        /// <summary>
        /// Serialized settings. Distance defaults to 2 units; Upgrades lists per-level distance and
        /// speed values.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            public LayerMask RayCastLayer;
            public float Distance = 2f;
            public BoatUpgrade[] Upgrades;

            [System.Serializable]
            public class BoatUpgrade
            {
                public int Level;
                public int Distance;
                public float Speed;
            }
        }

        /// <summary>
        /// Wraps the popup open signal so that Boat depends only on this signal, not on the windows
        /// controller.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<AlertAttentionPopupManager, string> NoInternet;

            [Inject]
            public Transitions(WindowsController window)
            {
                NoInternet = window.Window<AlertAttentionPopupManager, string>();
            }
        }
    }
}
