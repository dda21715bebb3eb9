/*
 * Tracks how many timed processes may run at once. Count is the number of occupied slots and Max
 * is the capacity. Starting a process occupies a slot and starts a GameTimer, and the slot is
 * freed when that timer ends. Extra capacity is bought for dublons or a video and raises Max until
 * its own timer ends, never past MaxFinish. All state lives in one Data object that is saved
 * through IDataService after each change, and every save refreshes the free/max figures on the
 * status bar.
 */
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.SimpleLogger;
using Acme.Utils;
using Dublons.Signals;
using Installers;
using ModestTree;
using Observer;
using Observer.Models;
using Survival.Controllers.Processes.Windows.BuyMore;
using Survival.Controllers.Processes.Windows.NeedMore;
using Survival.Controllers.Windows;
using Survival.Controllers.Windows.NeedMore;
using Survival.Views.Panels;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    public class ProcessesManager
    {
        /// <summary>
        /// Storage key under which Data is saved and loaded.
        /// </summary>
        private const string SAVE_CURRENT = "data.processes";

        private readonly IDataService _dataService;

        private readonly GameTimer _gameTimer;
        private readonly EndGameTimer _endGameTimer;
        private readonly UIHudStatusBar _statusBar;

        private readonly ProcessesSettings _settings;
        private readonly Transitions _transitions;
        private readonly DublonSignals _dublonSignals;
        private readonly OnBack _onBack;
        private readonly BankManager _bankManager;
        private Data _data;
        /// <summary>
        /// Slot index held between BuyProcess and the OnEnough callback. A second BuyProcess before
        /// the callback replaces it.
        /// </summary>
        private int _index;
        /// <summary>
        /// Created with true and registered by ref with the observer manager. While it is true,
        /// ShowNeedMore and OnBank return without opening anything.
        /// </summary>
        private Observable<bool> _observableIsUseActivity = new Observable<bool>("UseActivity", true);


        public ProcessesManager(IDataService dataService, GameTimer gameTimer, EndGameTimer endGameTimer,
            UIHudStatusBar statusBar, ProcessesSettings settings, ObserverManager observerManager,
            DublonSignals dublonSignals, OnBack onBack, BankManager bankManager, Transitions transitions)
        {
            _dataService = dataService;
            _gameTimer = gameTimer;
            _endGameTimer = endGameTimer;
            _statusBar = statusBar;
            _settings = settings;
            _transitions = transitions;
            _dublonSignals = dublonSignals;
            _onBack = onBack;
            _bankManager = bankManager;
            // Load runs before the timer and status bar callbacks are attached, because those
            // callbacks read _data.
            Load();
            _endGameTimer.Listen(OnEndTimer);
            _statusBar.ListenButtonProcesses(ShowNeedMore, OnBank);

            observerManager.RegisterObservable(ref _observableIsUseActivity);
        }

        private bool _isUseActivity => _observableIsUseActivity.Value;

        public bool IsLimit()
        {
            D.Log("[ProcessesManager.IsLimit] islimit=" + (_data.Count >= _data.Max));
            // The limit is reached when occupied slots match or exceed capacity. For example,
            // Count 3 and Max 3 gives true.
            return _data.Count >= _data.Max;
        }

        /// <summary>
        /// Returns false and opens a no-free-slots popup when full. Otherwise it occupies a slot,
        /// starts a timer of the given length and keeps its id, so that OnEndTimer can free the
        /// slot later.
        /// </summary>
        public bool StartProcess(float time)
        {
            D.Plain("Start Process").Blue.Italic.Log();
            if (IsLimit())
            {
                ShowNeedMore();
                return false;
            }

            _data.Count++;
            var timerId = _gameTimer.Start(time, false, false);
            _data.ProcessesIds.Add(timerId);
            Save();

            for (int i = 0; i < _data.ProcessesIds.Count; i++)
            {
                float processRemainingTime = _gameTimer.GetRemainingTime(_data.ProcessesIds[i]);
                Debug.Log("timer=" + processRemainingTime);
            }

            return true;
        }

        public void ShowNeedMore()
        {
            if (_isUseActivity) return;

            // With no purchases the plain popup opens. With purchases, NeedMore2 opens, which
            // lists them with countdowns.
            if (_data.PurchasedIds.IsEmpty()) _transitions.NeedMore.Fire();
            else _transitions.NeedMore2.Fire();
        }

        /// <summary>
        /// Removes only the first process in list order whose remaining time is within 2 of time.
        /// Each pass of j widens the window by 1, so a value at j = 0 or j = 1 would also match at
        /// j = 2. For example, with time 100, remaining 101.5 matches at j = 2.
        /// </summary>
        public void RemoveProcessByTime(float time)
        {
            for (int i = 0; i < _data.ProcessesIds.Count; i++)
            {
                float processRemainingTime = _gameTimer.GetRemainingTime(_data.ProcessesIds[i]);
                for (int j = 0; j < 3; j++)
                {
                    if (processRemainingTime >= time - j && processRemainingTime <= time + j)
                    {
                        _gameTimer.StopTimer(_data.ProcessesIds[i]);
                        RemoveProcess(_data.ProcessesIds[i]);
                        return;
                    }
                }
            }
        }

        public void RemoveAllProcesses()
        {
            // Stops timers, empties the id list and frees their slots in Count, then saves.
            for (int i = 0; i < _data.ProcessesIds.Count; i++)
            {
                _gameTimer.StopTimer(_data.ProcessesIds[i]);
            }

            _data.Count = 0;
            _data.ProcessesIds.Clear();
            Save();
        }

        /// <summary>
        /// Swaps one running process for a new one of length newTime. When no process matches, a
        /// slot is still occupied by the new timer.
        /// </summary>
        public void DecreaseProcessByTime(long remainingTime, long newTime)
        {
            RemoveProcessByTime(remainingTime);
            _data.Count++;
            var timerId = _gameTimer.Start(newTime, false, false);
            _data.ProcessesIds.Add(timerId);
            Save();
        }

        /// <summary>
        /// Ids that are not tracked, such as a purchased-slot timer reaching OnEndTimer, are
        /// ignored. Count is not lowered below zero.
        /// </summary>
        private void RemoveProcess(int id)
        {
            Debug.Log("remove process id=" + id);

            if (_data.ProcessesIds.IndexOf(id) == -1) return;
            _data.ProcessesIds.RemoveAll(x => x == id);
            if (_data.Count == 0) return;
            _data.Count--;
            Save();
        }

        public void BuyProcess(int index)
        {
            // No purchase once capacity has reached MaxFinish.
            if (_data.Max >= _settings.MaxFinish) return;

            _index = index;
            // OnEnough is handed to the dublon subtract signal together with the slot's cost. Slot
            // capacity changes only through that callback.
            _dublonSignals.DublonSubtract.Fire(_settings.GetTimer(index).Cost, OnEnough, null);
        }
        private void OnEnough()
        {
            // Raises capacity, starts the purchase's expiry timer for the slot's duration and
            // records the slot index with that timer id. The back signal then closes the open
            // popup.
            _data.Max++;
            var id = _gameTimer.Start(_settings.GetTimer(_index).Time, false, false);
            var purchased = new PurchasedProcesses(_index, id);
            _data.PurchasedIds.Add(purchased);
            _onBack.Fire();
            Save();
        }

        public ProcessesSettings.ProcessTimer GetTimer(int index)
        {
            return _settings.GetTimer(index);
        }
        /// <summary>
        /// Every ending timer is checked against both lists, since any id may be a purchase expiry
        /// or a running process.
        /// </summary>
        private void OnEndTimer(int id)
        {
            RemovePurchasing(id);
            RemoveProcess(id);
        }

        private void RemovePurchasing(int id)
        {
            if (_data.PurchasedIds.FindIndex(x => x.TimerId == id) == -1) return;
            // Expiry lowers Max but never below MaxStart. Count is left unchanged, so it can
            // exceed Max until running processes end, and IsLimit stays true meanwhile.
            if(_data.Max > _settings.MaxStart) _data.Max--;
            _data.PurchasedIds.RemoveAll(x => x.TimerId == id);
            Save();
        }

        /// <summary>
        /// Every save also refreshes the status bar, so callers do not update it themselves.
        /// </summary>
        private void Save()
        {
            if(_data == null) return;
            _dataService.SetObject(SAVE_CURRENT, _data);
            _dataService.Save();
            ShowProcesses();
        }

        /// <summary>
        /// Stored data is used when the key exists and deserializes to a non-null object. Otherwise
        /// a fresh Data with MaxStart capacity is created and saved at once.
        /// </summary>
        private void Load()
        {
            if (_dataService.Has(SAVE_CURRENT))
            {
                _data = _dataService.GetObject<Data>(SAVE_CURRENT);
                if (_data != null) ShowProcesses();
                if (_data != null) return;
            }
            _data = new Data(_settings.MaxStart);
            Save();
        }

        private void ShowProcesses()
        {
            // The status bar receives free and total slots. For example, Max 4 and Count 1 gives 3
            // and 4.
            _statusBar.SetProcesses(GetMax() - GetCurrent(), GetMax());
        }

        public int GetCurrent()
        {
            return _data.Count;
        }

        public int GetMax()
        {
            return _data.Max;
        }

        public int GetMaxFinish()
        {
            return _settings.MaxFinish;
        }

        public int[] GetTimesInTimers()
        {
            return _settings.GetTimes();
        }

        /// <summary>
        /// Gives each purchase's full configured duration, not its remaining time, in PurchasedIds
        /// order.
        /// </summary>
        public int[] GetCurrentTimes()
        {
            int[] times = new int[_data.PurchasedIds.Count];
            for (int i = 0; i < times.Length; i++)
            {
                times[i] = _settings.GetTimer(_data.PurchasedIds[i].Id).Time;
            }

            return times;
        }
        public int[] GetCostsInTimers()
        {
            return _settings.GetCosts();
        }

        private void OnBank()
        {
            // Nothing opens while the activity flag is set or the bank is already open.
            if (_isUseActivity) return;
            if(_bankManager.IsOpen) return;
            _transitions.Bank.Fire("aaa");
        }

        /// <summary>
        /// Returns the stored list itself, so callers see later additions and removals.
        /// </summary>
        public List<PurchasedProcesses> GetPurchasedProcesseses()
        {
            return _data.PurchasedIds;
        }
        /// <summary>
        /// Saved state. ProcessesIds holds the timer ids of running processes, and PurchasedIds
        /// holds one entry per bought extra slot.
        /// </summary>
        [System.Serializable]
        public class Data
        {
            public int Max;
            public int Count;
            public List<PurchasedProcesses> PurchasedIds;
            public List<int> ProcessesIds;

            public Data(int maxStart)
            {
                Count = 0;
                Max = maxStart;
                PurchasedIds = new List<PurchasedProcesses>();
                ProcessesIds = new List<int>();
            }
        }
        [System.Serializable]
        public class PurchasedProcesses
        {
            public int Id;
            public int TimerId;

            public PurchasedProcesses(int id, int timerId)
            {
                Id = id;
                TimerId = timerId;
            }
        }
        /// <summary>
        /// Open signals for the two no-free-slots popups and the bank window.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<NeedMoreProcessesManager> NeedMore;
            public readonly OpenSignal<NeedMoreProcessesManager2> NeedMore2;
            public readonly OpenSignal<BankManager, string> Bank;
            public Transitions(WindowsController window)
            {
                NeedMore = window.Window<NeedMoreProcessesManager>();
                NeedMore2 = window.Window<NeedMoreProcessesManager2>();
                Bank = window.Window<BankManager, string>();
            }
        }
    }
}
