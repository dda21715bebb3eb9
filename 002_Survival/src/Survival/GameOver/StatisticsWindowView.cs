/*
 * An end-of-game statistics window. Show writes three counters from an array into their texts,
 * Listen wires the next button, and Hide animates out before it deactivates the window.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.GameOver
{
    public class StatisticsWindowView : AbstractWindowPrefab
    {
        [SerializeField] private Animator _animator;

        [SerializeField] private Text   _heading;
        
        [SerializeField] private Text   _gameTime;
        [SerializeField] private Text   _sharkKills;
        [SerializeField] private Text   _resource;

        [SerializeField] private Button _next;

        public void SetHeading(string text)
        {
            _heading.text = text;
        }

        public void Show(long[] statistic)
        {
            // The array must hold at least three values in a fixed order (game time, shark kills,
            // resources), and each is shown as a plain number.
            _gameTime.text = statistic[0].ToString();
            _sharkKills.text = statistic[1].ToString();
            _resource.text = statistic[2].ToString();
        }
        
        public override void Hide(Action onComplete)
        {
            // Uses a Hide bool rather than a trigger, and finishes 0.5 seconds later.
            _animator.SetBool("Hide", true);
            DOVirtual.DelayedCall(0.5f, () =>
            {
                gameObject.SetActive(false);
                onComplete();
            });
        }

        public void Listen(Action onNext)
        {
            _next.ListenClick(onNext);
        }

        public override void Unlisten()
        {
            _next.UnlistenAll();
        }
    }
}
