/*
 * A HUD quest button whose Animator bools Close and Marked track whether it is shown and
 * highlighted. Each change to them snapshots the current animator state and its normalized time.
 * Update replays that snapshot with the cached bools once after a change, or when the object
 * becomes active again. This lets the animation continue from where it was instead of starting
 * over.
 */
using System.Collections;
using Acme.Helpers;
using InteractableDescription.Views;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Survival.Widgets
{
    public class UIQuestButton : UISimpleButton, IPointerDownHandler
    {
        [SerializeField] private QuestObjectDescription _description;
        [SerializeField] private Image _iconSprite;
        [SerializeField] private Animator _animator;

        private bool _highlight;

        private float _normTime;
        private int _nameHash;
        private bool _visible;
        private bool _saved;
        private bool _close;
        private bool _marked;

        public string Uid { get; private set; }

        public void Show(string uid, Sprite icon)
        {
            Uid = uid;
            _description.SetName(Uid);
            _iconSprite.sprite = icon;
            Active();
            StartCoroutine(ShowDescription());
        }

        private IEnumerator ShowDescription()
        {
            // Waits one frame after activation before simulating a press on the description.
            yield return 0;
            _description.OnPointerDown(null);
        }

        public void Hide()
        {
            Deactivate();
        }

        private void Active()
        {
            gameObject.Activate();
            SetClosed(false);
        }

        private void Deactivate()
        {
            gameObject.Deactivate();
            SetClosed(true);
        }

        public void Highlight()
        {
            SetMarked(true);
            _highlight = true;
        }

        public void Shade()
        {
            _highlight = false;
            SetMarked(false);
        }

        private void SetClosed(bool b)
        {
            _animator.SetBool("Close", b);
            _close = b;
            SaveState();
        }

        private void SetMarked(bool b)
        {
            _animator.SetBool("Marked", b);
            _marked = b;
            SaveState();
        }

        private void Update()
        {
            // Runs only on the first frame after the object is enabled or after a state change,
            // and does nothing otherwise.
            if (_visible && !_saved) return;

            _animator.SetBool("Close", _close);
            _animator.SetBool("Marked", _marked);
            _animator.Play(_nameHash, 0, _normTime);
            _saved = false;
            _visible = true;
        }

        /// <summary>
        /// Makes the next Update restore the saved animator state when the button is shown again.
        /// </summary>
        private void OnDisable()
        {
            _visible = false;
        }

        private void SaveState()
        {
            _saved = true;
            var info = _animator.GetCurrentAnimatorStateInfo(0);
            _nameHash = info.shortNameHash;
            _normTime = info.normalizedTime;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Pressing the button clears its Marked highlight.
            SetMarked(false);
        }
    }
}
