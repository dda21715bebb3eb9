/*
 * View for the buy-more popup. It holds one button and two duration labels per slot offer, all in
 * the same index order as ProcessesSettings timers. The controller calls SetTimers and then
 * Listen, and Unlisten detaches everything. Show reparents the popup under the HUD, choosing the
 * branch by whether the backpack is open.
 */
using Acme.Gui;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Survival.Views;
using Survival.Widgets.UI.Button;
using UnityEngine;
using Zenject;

namespace Survival.Controllers.Processes.Windows.BuyMore
{
    public class BuyMoreView : AbstractWindowPrefab, IPopUp
    {
        [Inject] private LocalizationManager _localization;

        [Inject] private UIBackpackView _backpackView;
        [SerializeField] private BuyMorePrintTime[] _printTime1;
        [SerializeField] private BuyMorePrintTime[] _printTime2;
        [SerializeField] private BuyMoreButton[] _buttons;
        [SerializeField] private UISimpleButton _close;
        /// <summary>
        /// Each slot has two labels that both show the same duration. The loop follows _printTime1,
        /// so _printTime2 and time must hold at least as many entries.
        /// </summary>
        public void SetTimers(int[] time)
        {
            var hours = GetStringHours();
            var days = GetStringDays();
            for (int i = 0; i < _printTime1.Length; i++)
            {
                _printTime1[i].Set(time[i], hours, days);
                _printTime2[i].Set(time[i], hours, days);
            }
        }
        /// <summary>
        /// costs must hold at least one entry per button. Each button is passed its own index i
        /// with the callback, and BuyMoreManager.OnClick treats that value as a slot index.
        /// </summary>
        public void Listen(System.Action<int> onClick, System.Action onClose, int[] costs)
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].Set(costs[i]);
                _buttons[i].Listen(onClick, i);
            }
            _close.Listen(onClose);
        }

        public override void Unlisten()
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].Unlisten();
            }
            _close.Unlisten();
        }
        
        /// <summary>
        /// Loads the localized keys Hour1 to Hour3, which BuyMorePrintTime uses for counts of one,
        /// two and any other number.
        /// </summary>
        private string[] GetStringHours()
        {
            string[] hours = new string[3];
            for (int i = 0; i < hours.Length; i++)
            {
                hours[i] = _localization.Get("BuyProcessWindow", "Hour"+(i+1));
            }

            return hours;
        }

        private string[] GetStringDays()
        {
            string[] days = new string[3];
            for (int i = 0; i < days.Length; i++)
            {
                days[i] = _localization.Get("BuyProcessWindow", "Day"+(i+1));
            }

            return days;
        }
        /// <summary>
        /// While the backpack is open, the popup goes under the UIHudInterface panel; otherwise it
        /// goes under the UIHudController. Setting it as the last sibling makes it render above the
        /// other children there.
        /// </summary>
        public void Show()
        {
            var panel = FindObjectOfType<UIHudInterface>();
            var hud = FindObjectOfType<UIHudController>();
            
            if (_backpackView.gameObject && _backpackView.gameObject.activeInHierarchy)
            {
                transform.SetParent(panel.transform);
            }
            else transform.SetParent(hud.transform);
            
            transform.SetAsLastSibling();
        }
    }
}
