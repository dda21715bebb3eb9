/*
 * Runs the on-screen tutorial as an ordered list of steps. Awake sets the static IsStart only on a
 * first launch. Listen subscribes Next to TutorialStepDone once, and StartTutorial shows the
 * background and the step at the current index. A done signal that matches the active step hides
 * it, logs analytics and advances; passing the last step clears IsStart, unsubscribes and hides
 * the background.
 */
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Helpers;
using Acme.Localization.Controllers;
using Statistics;
using Survival.Signals;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Tutorial
{
    public class UITutorialView : MonoBehaviour
    {
        [SerializeField] private UITutorialElement[] _tutorial;
        [SerializeField] private Image _background;
        [Inject] private StatisticsManager _statistics;
        [Inject] private TutorialStepDone _stepDone;
        [Inject] private AnalyticsManager _analytics;
        [Inject] private TextMessageSignals _textMessage;
        [Inject] private LocalizationManager _localization;
        public static bool IsStart { get; private set; }
        private UITutorialElement _currentElement;
        /// <summary>
        /// Index of the next step to show. It only grows, so once it passes zero Listen will not
        /// subscribe again.
        /// </summary>
        private int _currentIndex = 0;
        private bool _listen;

        private void Awake()
        {
            // A launch counted in either the local or the global statistics marks a returning
            // player, so the tutorial does not run.
            if (_statistics.Get("player.gameLaunch") > 0 || _statistics.GetGlobalEntry("player.gameLaunch") != null)
            {
                IsStart = false;
                return;
            }

            IsStart = true;
        }

        private System.Collections.IEnumerator TestStart()
        {
            yield return new WaitForSecondsRealtime(0.5f);
            _stepDone.Fire("Look");
        }

        private void Start()
        {
            transform.SetAsLastSibling();
        }

        public void Listen()
        {
            if (_listen)
            {
                return;
            }

            if (IsStart == false || _currentIndex > 0)
            {
                return;
            }

            _stepDone.Listen(Next);
            _listen = true;
        }


        public void StartTutorial()
        {
            // Only a listening view (a first launch) shows the steps; Listen refused a returning player.
            if (!_listen)
            {
                return;
            }
            _background.Activate();

            StartTutorial(_currentIndex);
        }

        private void Next(string uid)
        {
            // Signals for any other step are ignored, so the steps must be completed in array
            // order.
            if (_currentElement.Uid != uid)
            {
                return;
            }

            _currentElement.Deactivate();
            _analytics.Event("tutorial.event.done", new Dictionary<string, object>() {{"name", _currentElement.Uid}});
            _currentElement = null;
            _textMessage.Hide.Fire();

            StartTutorial(++_currentIndex);
        }

        private void StartTutorial(int index)
        {
            // For example, with three steps, finishing the step at index 2 calls this with index
            // 3, which ends the tutorial.
            if (index >= _tutorial.Length)
            {
                IsStart = false;
                _stepDone.Unlisten(Next);
                _background.Deactivate();

                return;
            }

            // A step that is still active blocks a new one, so at most one element is shown at a
            // time.
            if (_currentElement != null)
            {
                return;
            }

            _currentElement = _tutorial[index];
            _currentElement.Activate();

            // The hint text key is built from the step Uid; for example, Uid Look gives
            // Tutorial.Look.
            _textMessage.Show.Fire($"Tutorial.{_currentElement.Uid}", null);

            _analytics.Event("tutorial.event.start", new Dictionary<string, object>() {{"name", _currentElement.Uid}});
        }
    }
}
