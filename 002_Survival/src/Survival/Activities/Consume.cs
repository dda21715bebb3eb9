/*
 * Offers eating or using the selected item whenever the game is not paused and the consumator
 * accepts the selected thing. Act consumes the selected cell, then fires the container's storage
 * signal.
 */
using Containers.Controllers;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;

namespace Survival.Activities
{
    public class Consume : IActivity
    {
        private readonly StackContainer _container;
        private readonly Consumator _consumator;

        public Consume(StackContainer container, Consumator consumator)
        {
            _container = container;
            _consumator = consumator;
        }

        public string Icon { get { return "function_icon_07"; } }
        public int Priority { get { return 0; } }

        private bool _isCheck = false;
        public bool IsActual(ScreenState state)
        {
            // Any state other than Pause qualifies, not just play. The null check on the selected
            // cell comes first and short-circuits before Consumable is called.
            _isCheck = state != ScreenState.Pause &&
                _container.Selected() != null &&
                _consumator.Consumable(_container.Selected().Thing);

            return _isCheck;
        }

        public void Act()
        {
            _consumator.Consume(_container.Selected());
            // The storage signal is fired after consumption so that listeners see the changed
            // contents.
            _container.Storage.Fire();
        }

        public bool Check()
        {
            return _isCheck;
        }
    }
}
