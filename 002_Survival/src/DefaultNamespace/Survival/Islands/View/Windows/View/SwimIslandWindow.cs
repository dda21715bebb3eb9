/*
 * Countdown window shown while the boat is under way. SetTxtParameters fixes the arrival time.
 * Each frame, Update shows the remaining time as mm:ss and the remaining distance, and closes the
 * window when the time runs out. The speed-up button either spends coins, costed from the
 * remaining time, or plays a rewarded video. Before the tutorial is done it always takes the coin
 * path; after that it takes the coin path only when no video is ready. Close invokes the stored
 * callback, hides the window and drops the button listener.
 */
using System;
using Acme.Analytics;
using Acme.Localization.Controllers;
using DefaultNamespace;
using Plugins.Extensions.Acme.Utils;
using Advertising.Enums;
using Survival.Controllers;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Acme.Gui;
using Quests;
namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class SwimIslandWindow : MonoBehaviour
    {
        [Inject] private LocalizationManager _localization;
        
        
        [Inject] private AdvertiseShow _advertise;
        [Inject] private Boat _boat;
        [Inject] private AnalyticsManager _analytics;
        [Inject] private TutorialManager _tutorial ;
        [Inject] private PlayerManager _player;

        [SerializeField] private Text _distance;
        [SerializeField] private Text _time;
        
        [Header("Ускорение")]
        [SerializeField] private UISimpleButton _video;
        [SerializeField] private GameObject _accelerationForVideo;
        [SerializeField] private GameObject _accelerationForOneCoin;
        [SerializeField] private Text _textCost;

        private Action _onClose;
        /// <summary>
        /// This is an absolute end time on the Time.time clock, not a duration.
        /// </summary>
        private float _timeSwim;
        private float _pauseTime;
        int _costAcceleration;
        
        public void SetTxtParameters(float dist, int duration)
        {
            
            // The end time is the current time plus the duration. Pause and Resume shift it later.
            _timeSwim = duration + Time.time;

        }

        private void Update()
        {
            // IsSwimForMoney runs twice per frame, and each call recomputes the cost and rewrites
            // the cost text.
            _accelerationForVideo.SetActive(!IsSwimForMoney());
            _accelerationForOneCoin.SetActive(IsSwimForMoney());
            // The cast truncates the remaining time. For example, 65.7 seconds becomes 65, which
            // shows as 01:05.
            int timer = (int) (_timeSwim - Time.time);
            // Once the remaining time reaches 0, Close hides the object, which stops further
            // Update calls.
            if (timer <= 0)
            {
                Close();
                return;
            }
            int minutes = timer / 60;
            int seconds = timer % 60;
            _time.text = $"{minutes:D2}:{seconds:D2}";
            
            // Distance is the boat speed times the truncated seconds left. For example, a speed of
            // 2 with 65 seconds left gives 130.00.
            float dist = _boat.Speed* timer;
            _distance.text = $"{dist:F2}{_localization.Get("Distance", "Metre") }";
        }

        

        private bool TutorDone()
        {
            // A missing tutorial record counts as not done.
            return _tutorial.GetJson() != null&& _tutorial.GetJson().IsTutorialDone;
        }

        public void Pause()
        {
           
            _pauseTime = Time.time;
        }

        public void Resume()
        {
           
            // Adds the paused span to the end time, so Pause must come first. For example, a pause
            // at 100 and a resume at 130 move the end time 30 seconds later.
            _timeSwim = Time.time-_pauseTime +_timeSwim;
        }

        private void Start()
        {
         
            // Moved under the HUD controller once, when the object starts.
            transform.parent = FindObjectOfType<UIHudController>().transform;
            
        }

        

       

        private bool IsSwimForMoney()
        {
            // The cost comes from the remaining time each time this runs, so it changes as the
            // countdown runs.
            _costAcceleration =  Cost.GetInt(_timeSwim - Time.time);
            _textCost.text = $"{_costAcceleration}";
            if (!TutorDone())
            {
                // During the tutorial, a balance below the cost is raised to exactly the cost, so
                // the coin purchase can always go through.
                if (_player.GetPlayerJson().Dublon < _costAcceleration)
                {
                    _player.GetPlayerJson().Dublon = _costAcceleration;
                }

                return true;
                
            }
            // After the tutorial, coins are used only when no rewarded video is ready.
            return !_advertise.IsVideoReady();
        }

        public void Listen(Action onClose)
        {
            _onClose = onClose;
            _video.Listen(OnVideo);
            
        }

        private void OnVideo()
        {
            if (IsSwimForMoney())
            {
                // With too few coins, the click does nothing.
                if(_player.GetPlayerJson().Dublon< _costAcceleration ) return;
                _analytics.Event("coin.button.click");
                // The cost is deducted before Close, so the callback runs after the payment.
                _player.GetPlayerJson().Dublon = _player.GetPlayerJson().Dublon - _costAcceleration;
                Close();
            }else
                _advertise.ShowVideo("travel",OnComleteVideo);
        }

        private void OnComleteVideo(Result result)
        {
            if (result != Result.Successful) return;
            
            Close();
        }

        private void Close()
        {
            // The callback is cleared right after it is invoked, so a later Close cannot call it
            // again.
            _onClose?.Invoke();
            _onClose = null;
            this.gameObject.SetActive(false);
            
            Unlisten();
        }
        
        public void Unlisten()
        {
           
            _onClose = null;

            if (_video != null)
                _video.Unlisten();
        }
    }
}
