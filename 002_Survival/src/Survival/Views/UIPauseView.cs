/*
 * Pause window with a close button, volume and sensitivity sliders, a language button and two
 * toggle pairs (vibration and graphics). Listen routes each control to a caller callback and
 * Unlisten removes them all. The Set methods push current settings into the controls. Show and
 * Hide snap every CanvasGroup's alpha before handing over to the base window.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Helpers;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Slider = UnityEngine.UI.Slider;

namespace Survival.Views {
    public class UIPauseView : AbstractWindowPrefab {
        [SerializeField] private UISimpleButton _close;
        
        [SerializeField] private Slider _volume;
        [SerializeField] private Slider _sensivity;
        [SerializeField] private UISimpleButton _language;
        [SerializeField] private UISimpleButton _vibrationOn;
        [SerializeField] private UISimpleButton _vibrationOff;
        [SerializeField] private UISimpleButton _graphicsOn;
        [SerializeField] private UISimpleButton _graphicsOff;

        /// <summary>
        /// Each toggle pair shares one callback, which receives no state. Which button of a pair is
        /// visible is decided only by SetVibration or SetGraphics.
        /// </summary>
        public void Listen(Action onClose, Action<float> onVolume, Action<float> onSensivity, Action onLanguage,
            Action onVibrate, Action onGraphics) {
            _close.Listen(onClose);
            ListenClose(onClose);
            UiListenerHelpers.ListenChange(_volume, onVolume);
            UiListenerHelpers.ListenChange(_sensivity, onSensivity);
            _language.Listen(onLanguage);
            _vibrationOff.Listen(onVibrate);
            _vibrationOn.Listen(onVibrate);
            _graphicsOn.Listen(onGraphics);
            _graphicsOff.Listen(onGraphics);
        }
        /// <summary>
        /// Exactly one of the two vibration buttons is active afterwards: true shows _vibrationOn,
        /// false shows _vibrationOff.
        /// </summary>
        public void SetVibration(bool vibrate) {
            if (vibrate) {
                _vibrationOn.gameObject.SetActive(true);
                _vibrationOff.gameObject.SetActive(false);
            }
            else {
                _vibrationOn.gameObject.SetActive(false);
                _vibrationOff.gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// Same pattern as SetVibration: true shows _graphicsOn, false shows _graphicsOff.
        /// </summary>
        public void SetGraphics(bool cellShader) {

            if (cellShader) {
                _graphicsOn.gameObject.SetActive(true);
                _graphicsOff.gameObject.SetActive(false);
            }
            else {
                _graphicsOn.gameObject.SetActive(false);
                _graphicsOff.gameObject.SetActive(true);
            }
        }

        public override void Show(Action listen) {
            // The root must have a CanvasGroup or this throws. GetComponentsInChildren also
            // returns the root's own group and skips inactive children, so groups under inactive
            // objects keep their old alpha.
            var canvas = GetComponent<CanvasGroup>();
            canvas.alpha = 1f;
            var canvasArray = GetComponentsInChildren<CanvasGroup>();
            foreach (var cg in canvasArray) {
                cg.alpha = 1f;
            }
            base.Show(listen);
        }

        /// <summary>
        /// Alpha drops to 0 on the root and every active child group before base.Hide runs, so the
        /// window becomes invisible at once.
        /// </summary>
        public override void Hide(Action onComplete) {
            var canvas = GetComponent<CanvasGroup>();
            canvas.alpha = 0f;
            var canvasArray = GetComponentsInChildren<CanvasGroup>();
            foreach (var cg in canvasArray) {
                cg.alpha = 0f;
            }
            base.Hide(onComplete);
        }

        public override void Unlisten() {
            _close.Unlisten();
            UiListenerHelpers.UnlistenAll(_volume);
            UiListenerHelpers.UnlistenAll(_sensivity);
            _language.Unlisten();
            _vibrationOff.Unlisten();
            _vibrationOn.Unlisten();
            _graphicsOn.Unlisten();
            _graphicsOff.Unlisten();
        }

        /// <summary>
        /// Setting Slider.value raises onValueChanged when the value changes, so calling this after
        /// Listen also invokes the sensitivity callback.
        /// </summary>
        public void SetSensivity(float value) {
            _sensivity.value = value;
        }

        /// <summary>
        /// As with SetSensivity, a changed value reaches the volume callback once listeners are
        /// attached.
        /// </summary>
        public void SetVolume(float value) {
            _volume.value = value;
        }
    }
}
