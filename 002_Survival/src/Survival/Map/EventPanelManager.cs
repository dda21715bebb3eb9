/*
 * Map panel for timed events. Open looks up an event by uid, stores it as the active event and
 * refreshes the view. Starting an event asks the dublon signal to subtract the event's price,
 * passing OnEnoughDublons as the callback. That callback starts the event, replaces the "Third"
 * local push with one due when the event ends, and logs analytics. Speeding up plays a "speedup"
 * video and finishes the event on success. Taking the reward opens the reward window with the
 * event uid. The view is refreshed only while an event is active and the "Map" scene is loaded.
 */
using System;
using Acme.Analytics;
using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Interfaces;
using Advertising.Enums;
using Dublons.Signals;
using Push.Local;
using Survival.Controllers;
using Survival.MapEvents;
using Survival.Signals;
using Survival.Windows.Panels;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Survival.Map
{
    public class EventPanelManager : IPanel
    {
        /// <summary>
        /// Null until Open runs; the button handlers read it, so Open must come before any of them.
        /// </summary>
        private EventData _active;
        
        private readonly EventPanel _view;
        private readonly Transitions _transitions;
        private readonly MapEventsManager _events;
        private readonly PlayerManager _player;
        private readonly ILocalization _localization;
        private readonly AnalyticsManager _analyticsManager;
        private readonly LocalPushManager _localPushManager;
        private readonly LocalPushManager.Settings _localPushSetting;
        private readonly MapSignals.Misclick _misclick;
        private readonly DefaultNamespace.AdvertiseShow _advertise;
        private readonly DublonSignals _dublonSignals;

        public string Uid => "EventPanel";

        public EventPanelManager(EventPanel view,
            Transitions transitions,
            MapEventsManager events,
            PlayerManager player,
            ILocalization localization, 
            AnalyticsManager analyticsManager,
            LocalPushManager localPushManager,
            MapSignals.Misclick misclick,
            DefaultNamespace.AdvertiseShow advertise, DublonSignals dublonSignals, LocalPushManager.Settings localPushSetting)
        {
            _view = view;
            _transitions = transitions;
            _events = events;
            _player = player;
            _localization = localization;
            _analyticsManager = analyticsManager;
            _localPushManager = localPushManager;
            _misclick = misclick;
            _advertise = advertise;
            _dublonSignals = dublonSignals;
            _localPushSetting = localPushSetting;
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            // The callbacks are passed in this order: start, reward, speed up, close.
            _view.Listen(OnStartEvent,OnGetReward,OnSpeedUp,OnClose);
        }

        public void Unlisten()
        {
            _view.Unlisten();
        }

        public void Open(string value)
        {
            _active = _events.GetEvent(value);
            
            Refresh();
        }
            

        public void Hide()
        {
            _view.Hide();
        }

        private void OnSpeedUp()
        {
            _advertise.ShowVideo("speedup", OnShowVideo);
        }

        private void OnShowVideo(Result result)
        {
            if (result != Result.Successful) return;
            
            // Only NullReferenceException is caught and logged; any other exception propagates.
            try
            {
                _events.QuickFinishEvent(_active.Uid);
                Refresh();
            }
            catch (NullReferenceException ex )
            {
                Debug.LogError(ex.Message);
                
            }
        }

        private void OnClose()
        {
            // Closing only fires the map misclick signal.
            _misclick.Fire();
        }

        private void OnStartEvent()
        {
            // OnEnoughDublons is the callback for this price.
            _dublonSignals.DublonSubtract.Fire(_active.DublonPrice, OnEnoughDublons, null);
        }

        private void OnEnoughDublons()
        {
            _events.StartEvent(_active.Uid);

            Refresh();
            
            // The existing "Third" push is cancelled first, so only one journey reminder stays
            // scheduled.
            _localPushManager.CancelPush(LocalPushIDs.Third);
            DateTime nowUTC = DateTime.UtcNow;
            // Adding EndTime seconds and then subtracting the same instant leaves EndTime as a
            // span, which is truncated to minutes. For example, 5430 seconds gives 90.
            var minutes  = (int)(nowUTC.AddSeconds(_active.EndTime) - nowUTC).TotalMinutes;
            _localPushManager.CreatePushByIndex(LocalPushIDs.Third, _localPushSetting.JourneyPushIndex,  minutes);
            
            var dict = new System.Collections.Generic.Dictionary<string, object>()
            {
                {"name", _active.Uid},
            };
            _analyticsManager.Event("map.islands.start", dict);
        }

        private void OnGetReward()
        {
            try
            {
                _transitions.EventReward.Fire(_active.Uid);
            }
            catch (NullReferenceException ex )
            {
                Debug.LogError(ex.Message);
                
            }

        }

        private void Refresh()
        {
            // Skipped when no event is active or when the active scene is not named "Map".
            if (_active == null||SceneManager.GetActiveScene().name != "Map") return;

            // Name and description keys are "<uid>.Name" and "<uid>.Description". The event is
            // fetched again by uid, and the flag shows whether no event is started yet.
            _view.SetEvent(_localization.Get($"{_active.Uid}.Name"), 
                _localization.Get($"{_active.Uid}.Description"),
                            _events.GetEvent(_active.Uid),
                             !_events.IsEventStarted());
            // A new player is shown 0 dublons.
            _view.SetDublon(_player.IsNewPlayer ? 0 : _player.GetPlayerJson().Dublon);
            
        }
        
        /// <summary>
        /// The constructor resolves the signal that opens EventRewardManager with a string
        /// argument, the event uid.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<EventRewardManager, string> EventReward;

            public Transitions(WindowsController window)
            {
                EventReward = window.Window<EventRewardManager, string>();
            }
           
        }
    }
}
