/*
 * Variant of the no-free-slots popup used once extra slots have been bought. It adds a list of
 * purchased slots with live countdowns. Show builds the list, and Step, called repeatedly while
 * the popup is shown, either rebuilds the list when the number of purchases has changed or
 * refreshes each remaining time. Unlisten clears the shown flag so that Step stops.
 */
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Acme.Utils;
using DefaultNamespace;
using Spreadsheets.Stepables;
using Survival.Controllers.Windows.NeedMore;
using Survival.Views;
using Survival.Views.UIView;
using Zenject;

namespace Survival.Controllers.Processes.Windows.NeedMore
{
    public class NeedMoreProcessesManager2 :NeedMoreProcessesManager, IStepable
    {
        private readonly LocalizationManager _localization;
        private readonly GameTimer _gameTimer;
        private readonly NeedMoreProcessesView2 _view;
        /// <summary>
        /// Gates Step. It is set at the end of Show and cleared in Unlisten.
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// Purchase count at the last build. A mismatch means a purchase was added or expired, and
        /// the icons are out of date.
        /// </summary>
        private int _amountTimers;
        public NeedMoreProcessesManager2(NeedMoreProcessesView2 view, ProcessesManager processes, OnBack onBack,
            Transitions transitions, LocalizationManager localization, GameTimer gameTimer,
            Pause pause, UIBackpackView backpackView, UIBankView bankView)  : base(view, processes, onBack, transitions, backpackView, bankView)
        {
            _view = view;
            _localization = localization;
            _gameTimer = gameTimer;
        }

        public override void Unlisten()
        {
            base.Unlisten();
            _isShow = false;
        }

        public override void Show()
        {
            base.Show();
            // The purchased list, the duration array and the icon list share one order, so time[i]
            // matches icon i.
            _view.Set(_processes.GetPurchasedProcesseses(), GetStringHours(), GetStringDays(), _processes.GetCurrentTimes());
            _isShow = true;
            _amountTimers = _processes.GetPurchasedProcesseses().Count;
        }
        /// <summary>
        /// Same localized keys as the buy popup uses: Hour1 to Hour3 for a count of one, two or
        /// other.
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
        public bool IsPaused { get; private set; }
        public void Step()
        {
            if (!_isShow) return;

            // When a purchased slot expires, ProcessesManager removes it from the list, so the
            // count drops here. The view is rebuilt, and the frame ends without a countdown update
            // because the icon list was just replaced.
            if (_amountTimers != _processes.GetPurchasedProcesseses().Count)
            {
                _amountTimers = _processes.GetPurchasedProcesseses().Count;
                _view.Set(_processes.GetPurchasedProcesseses(), GetStringHours(), GetStringDays(), _processes.GetCurrentTimes());
                _view.SetParameters(_processes.GetCurrent(), _processes.GetMax());
                return;
            }
            
            // Remaining times are read per purchase timer id, in list order, so that each value
            // lines up with the icon at the same index.
            float[] remainingTime = new float[_processes.GetPurchasedProcesseses().Count];
            for (int i = 0; i < _processes.GetPurchasedProcesseses().Count; i++)
            {
                remainingTime[i] = _gameTimer.GetRemainingTimeInInteger(_processes.GetPurchasedProcesseses()[i].TimerId);
            }
            _view.SetTimers(remainingTime);
        }
    }
}
