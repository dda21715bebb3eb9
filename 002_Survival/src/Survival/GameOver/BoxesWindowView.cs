/*
 * A game-over reward window that lays out box views and one open button per box, followed by a
 * final button that closes the window. SetButtons instantiates the box buttons and routes their
 * clicks to a handler by index. RefreshButton then hides the current button, reveals the next one
 * and moves the arrow. Listen and Unlisten wire the close, skip and bank actions. Visual states,
 * such as internet availability and the button appearing, are Animator booleans, and Hide plays an
 * end trigger before it deactivates the window.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using Acme.Localization.Controllers;
using DG.Tweening;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.GameOver
{
    public class BoxesWindowView : AbstractWindowPrefab
    {
        [SerializeField] private Animator _animator;

        [SerializeField] private Transform _container;

        [SerializeField] private GameObject _noInternet;

        [SerializeField] private Text _dublonPlayer;

        [SerializeField] private Image _arrow;

        [Header("Кнопки")]
        [SerializeField] private Transform          _group;
        [SerializeField] private OpenButtonForBox[] _buttons;

        [SerializeField] private UISimpleButton _skip;
        [SerializeField] private UISimpleButton _close;

        [SerializeField] private OpenButtonForBox _button;

        [SerializeField] private UIDublonView _bank;

        [Inject] private LocalizationManager _localization;

        private Action<int> _onClick;

        public void Listen(Action onClose, Action onBank)
        {
            _noInternet.Deactivate();

            // The last slot of _buttons is kept as a close button; SetButtons replaces only the
            // slots before it.
            _buttons[_buttons.Length - 1].Listen(onClose);

            _close.Listen(onClose);
            _skip.Listen(onClose);

            _bank.Listen(onBank);
        }

        public override void Unlisten()
        {
            foreach (var button in _buttons)
            {
                button.Unlisten();
            }

            _close.Unlisten();
            _skip.Unlisten();

            _bank.Unlisten();
        }

        public override void Hide(Action onComplete)
        {
            // The object is deactivated and onComplete runs 1.25 seconds after the End trigger,
            // whatever the animation's length.
            _animator.SetTrigger("End");

            DOVirtual.DelayedCall(1.25f, () =>
            {
                gameObject.SetActive(false);
                onComplete();
            });
        }

        public BoxView Create(BoxView prefab)
        {
            // Each box goes inside a new empty RectTransform under _container. SetParent with
            // false keeps the wrapper's local position and scale instead of preserving its world
            // placement.
            var wrapper = new GameObject().AddComponent<RectTransform>();
            
            wrapper.SetParent(_container, false);
            return Instantiate(prefab, wrapper);
        }
        
        public void AddButton()
        {
            _animator.SetBool("Button", true);
        }

        private void OnClick()
        {
            _onClick(0);
        }

        public void HasInternet()
        {
            _animator.SetBool("Internet", true);
        }

        public void NoInternet()
        {
            _animator.SetBool("Internet", false);
        }

        public void SetDublonsVisible()
        {
            // The parent Animator is disabled first so it cannot overwrite the values set next;
            // then the group is made fully opaque and able to receive clicks.
            _dublonPlayer.GetComponentInParent<Animator>().enabled = false;
            _dublonPlayer.GetComponentInParent<CanvasGroup>().alpha = 1f;
            _dublonPlayer.GetComponentInParent<CanvasGroup>().blocksRaycasts = true;
        }

        public void SetPlayerDublon(int count)
        {
            _dublonPlayer.text = count.ToString();
        }

        public void RefreshButton(int index, int cost)
        {
            // index must be below _buttons.Length - 1 because the next slot is read. For example,
            // after box 0 is opened, RefreshButton(0, cost) hides button 0 and shows button 1 with
            // that cost.
            if (_buttons == null || _buttons[index] == null || _buttons[index + 1] == null) return;
                        
            _buttons[index].gameObject.SetActive(false);
            _buttons[index + 1].gameObject.SetActive(true);
            
            _buttons[index + 1].SetCost(cost);
            
            if(_arrow != null)
                _arrow.rectTransform.anchoredPosition += new Vector2(210f, 0f);
        }

        public void CreateDublonButton(int index, int amount)
        {
            if (_buttons == null || _buttons[index] == null) return;
            
            // Switches an existing button to the coin look and shows the amount as its cost; the
            // button's visibility does not change.
            _buttons[index].SetKind(BoxesWindowManager.BoxKind.Dublon);
            _buttons[index].SetCost(amount);
        }
        
        public void ShakeButton(int index)
        {
            // DOKill(true) completes any running tween first, so repeated shakes start from the
            // settled position. Each shake lasts 1 second at strength 5.
            _buttons[index].transform.DOKill(true);
            _buttons[index].transform.DOShakePosition(1, 5f, 10, 90, false, true);
        }

        public void SetButtons(List<BoxView> boxes, Action<int> onClick)
        {
            // Requires exactly one more button slot than boxes: 3 boxes need 4 slots, and the last
            // slot is the close button. Otherwise the method logs an error and wires nothing.
            if (boxes.Count != _buttons.Length - 1)
            {
                Debug.LogError("кол-во коробок и кол-во кнопок не совпадают!!!");
                return;
            }

            for (int i = 0; i < boxes.Count; i++)
            {
                Debug.Log(boxes[i].Kind);
                // Overwrites the serialized slot with a fresh copy of the _button template under
                // _group; only the first copy starts visible.
                _buttons[i] = Instantiate(_button, _group.transform, false);
                _buttons[i].gameObject.SetActive(i == 0);
                _buttons[i].SetKind(boxes[i].Kind);
                // Both labels are localized and converted to upper case before they are handed to
                // the button.
                _buttons[i].SetLocalization(_localization.Get("GameOver", "OpenFree").ToUpper(), _localization.Get("Station", "Chest.VideoSmall").ToUpper());
            }
            
            _onClick = onClick;

            for (int i = 0; i < _buttons.Length - 1; i++)
            {
                // Each button reports its own index, which matches the box at the same position.
                _buttons[i].Listen(onClick, i);
            }
        }

        public void HideArrow()
        {
            _arrow.gameObject.SetActive(false);
        }
    }
}
