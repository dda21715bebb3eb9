/*
 * Popup controller for buying extra process slots. Listen fills the view with each slot's duration
 * and cost from ProcessesManager. A click on a free offer plays a rewarded video before buying,
 * while a paid offer goes straight to BuyProcess. Close fires the back signal.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Advertising.Enums;
using DefaultNamespace;
using UnityEngine;

namespace Survival.Controllers.Processes.Windows.BuyMore
{
    public class BuyMoreManager : AbstractWindowManager, IPopUp
    {
        private readonly BuyMoreView _view;
        private readonly ProcessesManager _processesManager;
        private readonly Acme.Gui.Signals.OnBack _back;
        private readonly AdvertiseShow _advertise;

        /// <summary>
        /// Remembers which slot started the video, because the completion callback receives only
        /// the result and not the index.
        /// </summary>
        private int _advertiseIndex;
        public BuyMoreManager(BuyMoreView view, ProcessesManager processesManager, Acme.Gui.Signals.OnBack back, AdvertiseShow advertise) : base(view)
        {
            _view = view;
            _processesManager = processesManager;
            _back = back;
            _advertise = advertise;
        }

        public override void Listen()
        {
            _view.SetTimers(_processesManager.GetTimesInTimers());
            _view.Listen(OnClick, OnClose, _processesManager.GetCostsInTimers());
        }

        private void OnClose()
        {
            _back.Fire();
        }
        public override void Show()
        {
            _view.Show();
            base.Show();
        }

        private void OnClick(int index)
        {
            Debug.Log("Click " + index);
            // A cost of 0 is what marks an offer as paid for by watching a video. It is read from
            // the same settings that labelled the button.
            if (_processesManager.GetTimer(index).Cost == 0)
            {
                _advertiseIndex = index;
                _advertise.ShowVideo("addprocess", OnCompleteVideo);
            }
            else
            {
                _processesManager.BuyProcess(index); 
            }
        }

        private void OnCompleteVideo(Result result)
        {
            // Only a completed video grants the slot; skipped or failed results do nothing. The
            // granted slot closes the popup.
            if (result != Result.Completed) return;
            // The purchase still goes through BuyProcess. The dublon charge there uses the cost of
            // 0.
            _processesManager.BuyProcess(_advertiseIndex);
        }
    }
}
