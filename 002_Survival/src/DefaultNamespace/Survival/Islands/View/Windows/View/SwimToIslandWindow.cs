/*
 * Popup view offering a swim to an island. It shows the trip time, the icon, an upper-cased
 * description and up to four trophy icons. SetTimer switches between the ready layout and the
 * waiting layout: an id of 0 means ready. While waiting, Update asks the game timer for the
 * remaining time, shows it as hh:mm:ss, and switches back to ready when it reaches 0.
 */
using Acme.Gui.Interfaces;
using DefaultNamespace.Survival.Islands.Windows.View;
using Acme.Localization.Controllers;
using Newtonsoft.Json.Linq;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    
    public class SwimToIslandWindow : UIPopupWindow1Button
    {
        [Inject] private LocalizationManager _localization;
        [Inject] private Acme.Utils.GameTimer _gameTimer;
        
        [SerializeField] private Text _description;
        [SerializeField] private Text _time;
        [SerializeField] private Image _icon;
        [SerializeField] private GameObject _standartView;
        [SerializeField] private GameObject _waitingView;
        [SerializeField] private Text _waitingTimer;
        [SerializeField] private GameObject _buttonSwim;
        [SerializeField] private GameObject _buttonWait;
        [SerializeField] private Image[] _trophies;
        private int _timerId;

        public void SetTxtParameters(float dist, int time,int enemy)
        {

            // For example, a time of 125 shows as 2 minutes 5 seconds. Times under a minute show
            // seconds only.
            var minutes = time / 60;
            var seconds = time % 60;
            
            if (minutes<=0) _time.text = $"{seconds}{_localization.Get("Time", "Seconds") }";
                else _time.text = $"{minutes}{_localization.Get("Time", "Minute") } {seconds}{_localization.Get("Time", "Seconds") }";
      

        }

        public void SetIcon(string sprite)
        {
            
            _icon.SetSprite(sprite);
        }
        public void SetTextDescription(string text)
        {
            _description.text = text.ToUpper();
        }

        public void SetTimer(int id)
        {
            _timerId = id;

            // An id of 0 shows the swim button and the normal view; any other id shows the wait
            // button and the countdown.
            bool isReady = (id == 0 );
            _standartView.SetActive(isReady);
            _waitingView.SetActive(!isReady);
            _buttonSwim.SetActive(isReady);
            _buttonWait.SetActive(!isReady);

        }

        public void SetTrophies(string[] trophies)
        {
             // Reads one entry per trophy image, so the array passed in must be at least as long
             // as _trophies.
             for (int i = 0; i < _trophies.Length; i++)
             {
                 _trophies[i].SetSprite(trophies[i] );
             }
        }

        private void Update()
        {
            // Nothing is polled while no timer is set.
            if (_timerId == 0) return;


            var time = _gameTimer.GetRemainingTime(_timerId);
            
            if (time == 0)
            {
                // Switches to the ready layout, which stops polling from the next frame on; this
                // frame still writes 00:00:00.
                this.SetTimer(0);
            }

            var totalSeconds =  (int)time;
            // For example, 3725 seconds splits into 1 hour, 2 minutes and 5 seconds, shown as
            // 01:02:05.
            var hours = totalSeconds / 3600;
            var minutes = (totalSeconds % 3600) / 60;
            var seconds = (totalSeconds % 3600) % 60;
            
            _waitingTimer.text = $"{hours:D2}:{minutes:D2}:{seconds:D2}"; 


        }
        
    }
}
