/*
 * Cell for a watch-video action. It relays presses of its show button to one stored callback and
 * displays a step counter out of three with an optional countdown text.
 */
using Survival.Widgets.UI.Button;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets.UI.Cells_Controllers
{
    public class UIVideoCell:MonoBehaviour
    {
        [SerializeField]
        private UISimpleButton _showButton;

        [SerializeField]
        private Text _step;

        [SerializeField]
        private Text _timer;

        [SerializeField]
        private Text _cost;

        [SerializeField]
        private Image _button;

        private Action _oncClick;

        public void Listen(Action click)
        {
            _oncClick = click;
            _showButton.Listen(Click);
        }

        public void Unlisten()
        {
            _oncClick = null;
            _showButton.Unlisten();
        }

        private void Click()
        {
            if (_oncClick != null)
                _oncClick();
        }

        /// <summary>
        /// The timer is shown only while step is below 1. Step 0 gives "0/3" with the timer
        /// visible; step 2 gives "2/3" with the timer hidden.
        /// </summary>
        public void SwitchTimer(int step)
        {
            _timer.gameObject.SetActive(step < 1);
            _step.text = step + "/3";
        }

        public void SetTime(string time)
        {
            _timer.text = time;
        }

        /// <summary>
        /// Toggles the whole object that holds the button image, not just the image component.
        /// </summary>
        public void Activate(bool activate)
        {
            _button.gameObject.SetActive(activate);
        }
    }
}
