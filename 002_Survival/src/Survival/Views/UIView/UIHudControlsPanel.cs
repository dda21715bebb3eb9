/*
 * In-game HUD panel. It binds the look touchpad and the move stick to a JoysPlayer's yaw, pitch,
 * sideways and straight inputs, wires the HUD buttons to caller callbacks, and shows dublon,
 * damage, power and item-added feedback. Listen must run before Unlisten, OnScreenStateChange or
 * the touch handlers, because it fetches the touchpads. The first Listen also starts the tutorial,
 * whose look and move hooks report steps through TutorialStepDone. LateUpdate turns an Escape
 * release into the exit callback when exactly one window is open.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Helpers;
using Acme.Interfaces;
using Acme.Joys;
using DG.Tweening;
using InteractableInterface.StandartView;
using Other.UISupport;
using Survival.Signals;
using Survival.Views.PrimitiveView;
using Survival.Views.PrimitiveView.Models;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using Survival.Widgets.UI.Controll;
using Survival.Windows;
using Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Survival.Views.UIView {
    public class UIHudControlsPanel : AbstractPanel {
        [SerializeField] private GameObject _joystickLook;
        [SerializeField] private GameObject _joystickMove;
        [SerializeField] private UISimpleButton _pauseButton;
        [SerializeField] private UISimpleButton _mapButton;
        [SerializeField] private UISimpleButton _homeButton;
        [SerializeField] private UISimpleButton _backpackButton;
        [SerializeField] private UISimpleButton _craftingButton;
        [SerializeField] private UISimpleButton _actionButton;
        [SerializeField] private Image _actionImage;
        [SerializeField] private UIProgressBarHideable _power;
        [SerializeField] private UITutorialView _tutorialView;
        [SerializeField] private Transform _aim;

        /// <summary>
        /// Tutorial step channel: handlers subscribe with Listen and leave with Unlisten, and steps
        /// are raised by name with Fire.
        /// </summary>
        [Inject] private TutorialStepDone _stepDone;
        [Inject] private WindowsController _windows;

        /// <summary>
        /// Null until the first Listen fetches them from the joystick objects.
        /// </summary>
        public UITouchpad LookTouchpad { get; private set; }
        public UIStick MoveTouchpad { get; private set; }

        #region UIView

        [Header("----- Dublon -----")] [SerializeField]
        private Text _dublonTime;

        [SerializeField] private UISimpleButton _buttonDubli;
        [SerializeField] private Animator _animDublonDescr;
        [SerializeField] private SplashView _itemAdd;

        [Header("Enemy damage")] [SerializeField]
        private Text _damageText;

        [SerializeField] private Animator _damageAnimator;

        #endregion


        /// <summary>
        /// Kept so OnHideBelt can re-attach the backpack callback after hiding.
        /// </summary>
        private Action _onBackpack;
        private ScreenState _opened;
        /// <summary>
        /// True while OnLookDone is subscribed to _stepDone, so it is never subscribed twice.
        /// </summary>
        private bool _listenStep;
        /// <summary>
        /// Makes the tutorial hooks run on the first Listen only, however often Listen is called.
        /// </summary>
        private bool _tutorialListened;
        /// <summary>
        /// Fetched lazily by SetBlink and then reused.
        /// </summary>
        private Animator _actionButtonAnimator;

        private void Start() {
            // Making the aim the last sibling puts it above the other children of its parent.
            _aim.SetAsLastSibling();
        }

        /// <summary>
        /// The look touchpad turns the player (yaw, pitch) and the move stick walks (sideways,
        /// straight); the action button reports presses and taps; the first start also runs the
        /// tutorial hooks.
        /// </summary>
        public void Listen(JoysPlayer player, Action onPause, Action onMap, Action onBackpack, Action onCrafting,
            Action onAction, Action<bool, PointerEventData> onPress, Action onDubli, Action onHome, Action onExitGame) {
            LookTouchpad = _joystickLook.GetComponent<UITouchpad>();
            MoveTouchpad = _joystickMove.GetComponent<UIStick>();
            // Each touchpad axis feeds the matching player setter directly. The touchpads are
            // looked up again on every Listen.
            LookTouchpad.Listen(player.Yaw.Set, player.Pitch.Set);
            MoveTouchpad.Listen(player.Sideways.Set, player.Straight.Set);
            _onBackpack = onBackpack;
            _exitGame = onExitGame;
            _pauseButton.Listen(onPause);
            _mapButton.Listen(onMap);
            _homeButton.Listen(onHome);
            _backpackButton.Listen(onBackpack);
            _craftingButton.Listen(onCrafting);
            _actionButton.Listen(onAction);
            // ListenPress reports press state and event data, in addition to the click callback.
            _actionButton.ListenPress(onPress);
            _buttonDubli.Listen(onDubli);
            if (!_tutorialListened) {
                _tutorialListened = true;
                ListenTutorial();
            }
        }

        public override void Unlisten() {
            // Movement is stopped before the joypad listeners are removed. _exitGame is not
            // cleared, so Escape still invokes the last exit callback.
            LookTouchpad.StopMove();
            MoveTouchpad.StopMove();
            _joystickLook.GetComponent<IJoypad>().Unlisten();
            _joystickMove.GetComponent<IJoypad>().Unlisten();
            _actionButton.Unlisten();
            _pauseButton.Unlisten();
            _mapButton.Unlisten();
            _homeButton.Unlisten();
            _backpackButton.Unlisten();
            _craftingButton.Unlisten();
            _buttonDubli.Unlisten();
        }

        private void ListenTutorial() {
            // The move stick subscribes with +=, while the look touchpad's OnTouch is assigned,
            // which replaces any handler it had.
            MoveTouchpad.OnTouch += OnTouchMove;
            LookTouchpad.OnTouch = OnTouchLook;
            _tutorialView.Listen();
            _tutorialView.StartTutorial();
        }

        /// <summary>
        /// Clearing OnTouch makes this run for the first look touch only; after that it waits for
        /// the "Look" step.
        /// </summary>
        private void OnTouchLook() {
            LookTouchpad.OnTouch = null;
            if (_listenStep == false) {
                _stepDone.Listen(OnLookDone);
                _listenStep = true;
            }
        }

        /// <summary>
        /// Only the "Look" step unsubscribes; any other step name leaves the handler in place.
        /// </summary>
        private void OnLookDone(string step) {
            if (step == "Look") {
                if (_listenStep) {
                    _stepDone.Unlisten(OnLookDone);
                    _listenStep = false;
                }
            }
        }

        /// <summary>
        /// Runs on the first move touch only. Two seconds later the stick is stopped and the "Move"
        /// step is fired.
        /// </summary>
        private void OnTouchMove() {
            MoveTouchpad.OnTouch -= OnTouchMove;
            DOVirtual.DelayedCall(2f, () => {
                MoveTouchpad.StopMove();
                _stepDone.Fire("Move");
            });
        }

        public void SetDublonButton(bool active) {
            // Unity's bool check also treats a destroyed button as missing.
            if (!_buttonDubli)
                return;
            _buttonDubli.gameObject.SetActive(active);
            // Making the button the first sibling places it behind its siblings.
            _buttonDubli.transform.SetAsFirstSibling();
        }

        public void SetPower(float amount) {
            // Values outside 0 to 1 are clamped: 1.4 becomes 1 and -0.2 becomes 0.
            _power.Set(Mathf.Clamp(amount, 0, 1));
        }

        public void SetAction(string icon) {
            _actionImage.sprite = UISupport.GetSprite(icon);
        }

        
        /// <summary>
        /// true detaches the backpack button; false re-attaches the callback stored by Listen.
        /// </summary>
        public void OnHideBelt(bool isBeltHide) {
            if (!isBeltHide) {
                _backpackButton.Listen(_onBackpack);
            }
            else {
                _backpackButton.Unlisten();
            }
        }

        

        /// <summary>
        /// Every state change clears the damage text. Any state other than Game also stops the move
        /// stick.
        /// </summary>
        public void OnScreenStateChange(ScreenState state) {
            _damageText.text = string.Empty;

            _opened = state;
            if (_opened != ScreenState.Game) {
                MoveTouchpad.StopMove();
            }
        }

        public void DublonClose() {
            try {
                // DOKill(true) first completes any running tweens on the button, so repeated calls
                // do not stack shakes. Only a NullReferenceException is caught and logged.
                _buttonDubli.transform.DOKill(true);
                _buttonDubli.transform.DOShakePosition(0.2f, 1f);
            }
            catch (NullReferenceException e) {
                Debug.LogError(e.Message);
            }
        }

        public void SetDublonTime(string time) {
            _dublonTime.text = time;
        }

        public void ShowItemGet(ItemAdd item) {
            if (_itemAdd == null) return;
            _itemAdd.ShowItemGet(item);
        }

        public void ShowDublonDescription() {
            _animDublonDescr.SetTrigger("Show");
        }

        /// <summary>
        /// Skipped while the action image is inactive. The animator is looked up on the image once
        /// and then cached.
        /// </summary>
        public void SetBlink(bool cond) {
            if (!_actionImage.isActiveAndEnabled)
                return;
            if (_actionButtonAnimator == null)
                _actionButtonAnimator = _actionImage.GetComponent<Animator>();
            _actionButtonAnimator.SetBool("Cond", cond);
        }

        #region escape(exit from the game)

        private Action _exitGame;

        private void LateUpdate() {
            // An Escape release exits only when exactly one window is open. _exitGame must have
            // been set by Listen.
            if (_windows.OpenWindows() == 1) {
                if (Input.GetKeyUp(KeyCode.Escape)) {
                    _exitGame.Invoke();
                }
            }
        }

        #endregion

        /// <summary>
        /// Simulates a press: a click on the InteractableComponent, pointer down now and pointer up
        /// 0.9 seconds later. Each call passes null event data, which the handlers must accept.
        /// </summary>
        public void PressActionButton() {
            _actionButton.GetComponent <InteractableComponent>().OnPointerClick(null);
            _actionButton.OnPointerDown(null);
            DOVirtual.DelayedCall(0.9f, () => _actionButton.OnPointerUp(null));
        }


        public void ShowButtons(bool showMap, bool showHome) {
            // SetActive is called only when the state differs from activeSelf.
            if (_mapButton.gameObject.activeSelf != showMap) {
                _mapButton.gameObject.SetActive(showMap);
            }

            
            if (_homeButton.gameObject.activeSelf != showHome) {
                _homeButton.gameObject.SetActive(showHome);
            }
        }

        /// <summary>
        /// Sets the number before firing the "Damage" trigger; the next screen-state change clears
        /// it.
        /// </summary>
        public void ShowEnemyDamage(int amount) {
            _damageText.text = amount.ToString();
            _damageAnimator.SetTrigger("Damage");
        }
    }
}
