/*
 * Shows one reward box on the game-over screen. Set fills its icon, amount label, kind and cost
 * and stores its position, and Listen binds the button click to report that position. Open,
 * IsLoading and Locked drive its Animator. Unlisten removes every click handler and drops the
 * stored completion callback.
 */
using System;
using Acme.Helpers;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.GameOver
{
    public class BoxView : MonoBehaviour
    {
        [SerializeField] private Image _box;
        [SerializeField] private Image _item;
        [SerializeField] private Image _video;
        [SerializeField] private Image _top;
        [SerializeField] private Image _count;

        [SerializeField] private Button _button;

        [SerializeField] private Text _label;

        [SerializeField] private Animator _animator;

        private int    _index;
        private Action _onComplete;

        public BoxesWindowManager.BoxKind Kind;
        public int                        Cost;

        private bool _active = true;

        public void Set(int index, BoxesWindowManager.BoxKind kind, int cost, string icon, string amount)
        {
            // This stored index is the value the click passes back to the Listen callback.
            _index = index;
            // The top image starts hidden.
            _top.Deactivate();
            UISupport.SetSprite(_item, icon);
            _label.text = amount;
            Kind = kind;
            Cost = cost;
        }

        /// <summary>
        /// Call after Set, since the click is bound to the _index stored there.
        /// </summary>
        public void Listen(Action<int> callback, Action onComplete)
        {
            _button.ListenClick(callback, _index);
            _onComplete = onComplete;
        }

        public void Unlisten()
        {
            _button.UnlistenAll();
            _onComplete = null;
        }

        public void Open()
        {
            // Each animator call is skipped when no Animator is assigned, so a box without one
            // stays static instead of throwing.
            if (_animator != null)
                _animator.SetBool("Open", true);
        }

        public void IsLoading(bool state)
        {
            if (_animator != null)
                _animator.SetBool("Wait", state);
        }

        public void Locked()
        {
            if (_animator != null)
                _animator.SetTrigger("Locked");
        }
    }
}
