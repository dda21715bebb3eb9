/*
 * Popup shown when no process slot is free. Show writes the free/max slot counts, chooses a parent
 * by whether the backpack or bank view is open, and shows the buy button only while capacity is
 * below MaxFinish. The close and cancel buttons fire back, and OK fires back and then opens the
 * buy-more popup.
 */
using Acme.Gui;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Controllers.Processes.Windows.BuyMore;
using Survival.Views;
using Survival.Views.UIView;
using UnityEngine;

namespace Survival.Controllers.Windows.NeedMore
{
    public class NeedMoreProcessesManager : AbstractWindowManager, IPopUp
    {
        private readonly NeedMoreProcessesView _view;

        /// <summary>
        /// Protected so that NeedMoreProcessesManager2 can read slot and purchase data.
        /// </summary>
        protected readonly ProcessesManager _processes;
        private readonly Acme.Gui.Signals.OnBack _onBack;
        private readonly Transitions _transitions;

        private readonly UIBackpackView _backpackView;
        private readonly UIBankView _bankView;

        public NeedMoreProcessesManager(NeedMoreProcessesView view, ProcessesManager processes,
            Acme.Gui.Signals.OnBack onBack, Transitions transitions, UIBackpackView backpackView, UIBankView bankView) : base(view)
        {
            _view = view;
            _processes = processes;
            _onBack = onBack;
            _transitions = transitions;
            _backpackView = backpackView;
            _bankView = bankView;
        }

        public override void Show()
        {
            base.Show();
            // Shows free slots first. For example, Max 4 and Count 3 gives 1/4.
            _view.SetParameters(_processes.GetMax() - _processes.GetCurrent(), _processes.GetMax());
            _view.SetPlace(IsOpenBackPanel());
            
            Debug.Log(_processes.GetMax() + "," + _processes.GetMaxFinish());
            
            // At full capacity the buy option is hidden, and the view turns the cancel button into
            // a plain OK.
            _view.ShowUpButton(_processes.GetMax() < _processes.GetMaxFinish());
            _view.ShowNoProcessesText(_processes.IsLimit(), _processes.GetMax() - _processes.GetCurrent());
        }

        public override void Listen()
        {
            // Close and cancel both map to OnClose.
            _view.Listen(OnClose, OnClose, Ok);
        }

        private void OnClose()
        {
            _onBack.Fire();
        }
        private void Ok()
        {
            // This popup is closed through the back signal before the buy popup opens.
            OnClose();
            _transitions.Buy.Fire();
        }

        private bool IsOpenBackPanel()
        {
            // && binds tighter than ||, so the result is true when either the backpack or the bank
            // view exists and is active. Unity's implicit bool also counts a destroyed object as
            // false.
            return _backpackView.gameObject && _backpackView.gameObject.activeInHierarchy ||
                   _bankView.gameObject && _bankView.gameObject.activeInHierarchy;
        }

        public class Transitions
        {
            public readonly OpenSignal<BuyMoreManager> Buy;

            public Transitions(WindowsController window)
            {
                Buy = window.Window<BuyMoreManager>();
            }
        }
    }
}
