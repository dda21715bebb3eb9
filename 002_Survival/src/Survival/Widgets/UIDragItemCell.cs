/*
 * Inventory cell that shows either an item (icon, label, durability bar, availability animation)
 * or a placeholder background, and drives dragging between cells. Listen supplies the cell's
 * index, its storage and the drag visual. Pressing raises the click callback, and dragging moves
 * the drag visual with the pointer. Releasing over another such cell makes that target raise its
 * own drop callback with its own index and storage, while the source reports the target object
 * through its end-drag callback. Releasing over a ClothDragRelease fires the injected PutCloth
 * instead. _active records whether an item is displayed and gates both Clear and the start of a
 * drag.
 */
using Acme.Helpers;
using Containers;
using Other.UISupport;
using Survival.Views.Other;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Survival.Widgets
{
    public class UIDragItemCell : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IPointerUpHandler, IEndDragHandler
    {
        [SerializeField]
        private Image _select;

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Gradient _damageColor;

        [SerializeField]
        private Image _health;

        [SerializeField]
        private Image _iconBacground;

        [SerializeField]
        private Text _label;

        [SerializeField]
        private Text _labelBackground;

        [SerializeField]
        private Animator _anim;

        [Inject]
        private ClothDragRelease.PutCloth _putCloth;

        private Action<int, IStorage> _onClick;

        private float _size;

        private Action<int, IStorage> _onDrag;

        private UIDragItem _dragItem;

        private int _index;

        private IStorage _storage;

        private Action _onBeginDrag;

        private Action<GameObject> _onEndDrag;

        private bool _active;

        private bool _background;

        private Action _onSet;

        private bool _isAvailable;

        private float _height;

        private Vector2 _sizeV;

        private RectTransform _healthRect;

        /// <summary>
        /// Animator parameter hashes for the blink and availability bools.
        /// </summary>
        private readonly int _animBlink = Animator.StringToHash("Blink");

        private readonly int _animAvailable = Animator.StringToHash("CellAvailable");

        private void Awake()
        {
            // The bar's full height is cached so Set can scale it by durability; the bar stays
            // hidden until a Set call with nonzero durability.
            _healthRect = _health.rectTransform;
            _height = _healthRect.sizeDelta.y;
            _sizeV = _healthRect.sizeDelta;
            _health.enabled = false;
        }

        private void Start()
        {
            // Applies _isAvailable, which stays false until a Set call changes it.
            SetAvailable();
        }

        /// <summary>
        /// Stores the slot identity that every callback reports. Unlisten later clears only the
        /// click and drag callbacks, leaving the index, storage and drag visual in place.
        /// </summary>
        public void Listen(int index, Action<int, IStorage> onClick, Action<int, IStorage> onDrag, UIDragItem dragItem, IStorage storage)
        {
            _onClick = onClick;
            _onDrag = onDrag;
            _dragItem = dragItem;
            _index = index;
            _storage = storage;
        }

        public void ListenSet(Action onSet)
        {
            _onSet = onSet;
        }

        public void UnlistenSet()
        {
            _onSet = null;
        }
        private void SetAvailable()
        {
            _anim.SetBool(_animAvailable, _isAvailable);
        }
        public void SetBlink(bool cond)
        {
            _anim.SetBool(_animBlink, cond);
        }

        public void Unlisten()
        {
            _onClick = null;
            _onDrag = null;
        }

        public void ListenEndDrag(Action onBeginDrag, Action<GameObject> onEndDrag)
        {
            _onBeginDrag = onBeginDrag;
            _onEndDrag = onEndDrag;
        }

        public void UnlistenEndDrag()
        {
            _onBeginDrag = null;
            _onEndDrag = null;
        }

        /// <summary>
        /// An empty icon clears the cell; otherwise sprite and label are rewritten, and _onSet
        /// raised, only when they differ from what is shown or the cell shows no item.
        /// </summary>
        public void Set(string icon, string label = "", float durability = 0, bool isAvailable = true)
        {
            if (!string.IsNullOrEmpty(icon))
            {
                // Redraws only when no item is shown or the sprite or label changed. Repeated Set
                // calls with the same data therefore skip loading the sprite and do not raise
                // _onSet. A redraw hides the background layers.
                if (!_active || _icon.sprite == null || _icon.sprite.name != icon || _label.text != label)
                {
                    _icon.enabled = true;
                    _icon.SetSprite(icon);
                    _label.enabled = true;
                    _label.text = label;

                    _iconBacground.enabled = false;
                    _labelBackground.enabled = false;

                    if (_onSet != null)
                        _onSet();
                }

                // Availability and durability are applied on every call, even when the redraw
                // above was skipped.
                _isAvailable = isAvailable;
                SetAvailable();

                // Durability scales the cached height. With a height of 40, a durability of 0.25
                // gives a 10-unit bar coloured at the gradient's 0.25 point; a durability of 0
                // hides the bar.
                _health.enabled = durability != 0;
                _sizeV.y = _height * durability;
                _health.rectTransform.sizeDelta = _sizeV;
                _health.color = _damageColor.Evaluate(durability);

                Active();
            }
            else
            {
                Clear();
            }
        }

        public void SetBackground(string icon, string label = "")
        {
            if (!string.IsNullOrEmpty(icon))
            {
                // As in Set, the background is redrawn only when it changes. A redraw hides the
                // item layers and marks the cell inactive, so a later Set redraws the item.
                if (_iconBacground.sprite == null || _iconBacground.sprite.name != icon || _labelBackground.text != label)
                {
                    _iconBacground.enabled = true;
                    _iconBacground.SetSprite(icon);
                    _labelBackground.enabled = true;
                    _labelBackground.text = label;

                    _icon.enabled = false;
                    _health.enabled = false;
                    _label.enabled = false;
                    _active = false;
                }

                // Nothing in this class sets this flag back to false, so each later Clear that
                // removes an item restores the background layers.
                _background = true;
            }
        }

        private void Active()
        {
            if (_active)
                return;

            _active = true;
            _icon.enabled = true;
            _label.enabled = true;
        }

        public void Clear()
        {
            // Returns early when no item is shown, so a cell that only ever showed a background is
            // left untouched.
            if (!_active)
                return;

            _active = false;
            _icon.enabled = false;
            _health.enabled = false;
            _label.enabled = false;
            _select.Deactivate();

            if (!_background)
                return;

            _iconBacground.enabled = true;
            _labelBackground.enabled = true;
        }

        public void Select()
        {
            if (_select != null)
                _select.Activate();
        }

        public void Deselect()
        {
            if (_select != null)
                _select.Deactivate();
        }

        private void BeginDrag(int index)
        {
            if (_onClick != null)
                _onClick(index, _storage);
        }

        /// <summary>
        /// A press raises the click callback (through BeginDrag) with this cell's index and storage
        /// before any drag starts, then raises the begin-drag callback.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            BeginDrag(_index);
            if (_onBeginDrag != null)
                _onBeginDrag();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // A drag starts only from a cell that shows an item and still has a click callback.
            // The drag visual copies the icon's sprite name and the label, then jumps to the
            // pointer.
            if (!_active)
                return;

            if (_onClick == null)
                return;

            _dragItem.SetItem(_icon.sprite != null ? _icon.sprite.name : string.Empty, _label.text);
            _dragItem.transform.position = eventData.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _dragItem.transform.position = eventData.position;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
        }

        private void EndDrag()
        {
            if (_onDrag != null)
                _onDrag(_index, _storage);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_dragItem != null)
                _dragItem.Hide();

            // pointerEnter is the object under the pointer at release. Without one, the drop is
            // ignored once the drag visual is hidden.
            var pointerHover = eventData.pointerEnter;
            if (!pointerHover)
                return;

            var releaseCell = pointerHover.GetComponent<UIDragItemCell>();
            if (releaseCell)
            {
                // The target cell, not this one, raises its drop callback with its own index and
                // storage; the source then passes the target object to _onEndDrag. Dropping a cell
                // on itself raises this cell's own callback.
                releaseCell.EndDrag();
                if (_onEndDrag != null)
                {
                    _onEndDrag(eventData.pointerEnter);
                }
                return;
            }

            var clothRelease = pointerHover.GetComponent<ClothDragRelease>();
            if (clothRelease)
            {
                _putCloth.Fire();
                return;
            }
        }
    }
}
