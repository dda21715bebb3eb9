/*
 * A respawn window offering respawn by video or by dublons, a new game and the bank, plus a
 * tutorial mode. The animator switches between the Main and Tutorial states. Tutorial clicks
 * advance only after OnAnimationDone has set a flag. Show and Hide delay the listen and completion
 * callbacks by fixed times.
 */
using System;
using Acme.Gui.Abstractions;
using DG.Tweening;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.GameOver
{
    public class RespawnWindowView : AbstractWindowPrefab
    {
        [SerializeField] private Animator _animator;

        [SerializeField] private Text   _dublonPlayer;
        [SerializeField] private Text   _dublonRespawn;
        [SerializeField] private UISimpleButton   _tutorialButton;

        [SerializeField] private UISimpleButton   _respawnByVideo;
        [SerializeField] private UISimpleButton   _respawnByDublon;
        [SerializeField] private UISimpleButton   _newGame;
        [SerializeField] private UISimpleButton _bank;

        /// <summary>
        /// Set by OnAnimationDone and cleared by SetNextTutorial, so the Next trigger fires at most
        /// once per completed animation.
        /// </summary>
        private bool _animationDone;
        
        public void SetPlayerDublon(int count)
        {
            _dublonPlayer.text = count.ToString();
        }

        public void SetRespawnPrice(int dublon)
        {
            _dublonRespawn.text = dublon.ToString();
        }

        public void SetTutorial()
        {
            // The other bool is cleared before this one is set, so these two methods never leave
            // both states true together.
            _animator.SetBool("Main", false);
            _animator.SetBool("Tutorial", true);
        }

        public void SetMain()
        {
            _animator.SetBool("Tutorial", false);
            _animator.SetBool("Main", true);
        }

        public void SetNextTutorial()
        {
            // Clicks that arrive before OnAnimationDone are ignored, so two quick clicks fire only
            // one Next.
            if (_animationDone)
            {
                _animator.SetTrigger("Next");
                _animationDone = false;
            }
        }
        
        public override void Show(Action listen)
        {
            // The passed action runs 0.5 seconds later instead of at once.
            DOVirtual.DelayedCall(0.5f, listen.Invoke);
        }

        public override void Hide(Action onComplete)
        {
            _animator.SetTrigger("End");

            // Deactivation and onComplete wait 0.9 seconds after the End trigger.
            DOVirtual.DelayedCall(0.9f, () =>
            {
                gameObject.SetActive(false);
                onComplete();
            });
        }

        public void Listen(Action onVideo, Action onDublon, Action onNewGame, Action onBank)
        {
            _respawnByDublon.Listen(onDublon);
            _respawnByVideo.Listen(onVideo);
            _newGame.Listen(onNewGame);

            // The tutorial button only advances the tutorial steps and needs no outside handler.
            _tutorialButton.Listen(SetNextTutorial);

            _bank.Listen(onBank);
        }

        public override void Unlisten()
        {
            _respawnByDublon.Unlisten();
            _respawnByVideo.Unlisten();
            _newGame.Unlisten();
            _tutorialButton.Unlisten();

            _bank.Unlisten();
        }

        public void BlockedDublon()
        {
            _respawnByDublon.transform.DOKill(true);
            // A half-second shake at strength 5; running tweens are completed first so shakes do
            // not stack.
            _respawnByDublon.transform.DOShakePosition(0.5f, 5f, 10, 90, false, true);
        }
        
        public void BlockedVideo()
        {
            try
            {
                _respawnByVideo.transform.DOKill(true);
                _respawnByVideo.transform.DOShakePosition(0.5f, 5f, 10, 90, false, true);
            }
            catch (NullReferenceException ex)
            {
                // A missing video button reference is logged as an error instead of breaking the
                // caller.
                Debug.LogError(ex.Message);
            }
            
        }

        public void OnAnimationDone()
        {
            _animationDone = true;
        }

        public void SetDublonsVisible()
        {
            // Unlike the boxes window, this window passes visibility to the parent Animator's
            // IsEnabled bool.
            _dublonPlayer.GetComponentInParent<Animator>().SetBool("IsEnabled", true);
        }
    }
}
