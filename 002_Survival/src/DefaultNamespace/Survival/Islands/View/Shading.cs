/*
 * Shows a fade overlay on top of the HUD and runs a callback partway through it. ShowShading
 * resets the image to transparent black, moves it last among its siblings, triggers the animator's
 * Action and sets deadlines on the real-time clock, which ignores timeScale. Update runs the
 * callback after _timeToCreateBoat seconds; when the overlay was shown with onStart, Update also
 * opens the swim window after _timeToEnd seconds. A deadline of 0 means it isn't armed.
 */
using System;
using Acme.Gui;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.Survival.Islands.View
{
    public class Shading: MonoBehaviour
    {
        [SerializeField]
        private float _timeToCreateBoat;
        [SerializeField]
        private float _timeToEnd;
        [Inject]
        private SwimIslandWindow _swimWindow;
        
        
        private Animator _animator;
        private Action _action;
        private Image _image;
        private float _startDeadline;
        private float _endDeadline;
        private bool _showOnStart;

        private void Start()
        {
            _animator = GetComponent<Animator>();
            transform.parent = FindObjectOfType<UIHudController>().transform;
        }

        public void ShowShading(Action action, bool onStart)
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }
            _image.color = new Color(0f, 0f, 0f, 0f);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            _action = action;
            _startDeadline = Time.realtimeSinceStartup + _timeToCreateBoat;
            if (onStart)
            {
                // Both deadlines count from this call, and the end check only runs on frames where
                // the start check didn't fire.
                _endDeadline = Time.realtimeSinceStartup + _timeToEnd;
            }
            _showOnStart = onStart;
            // ShowShading can run before Start on an object that was inactive, so Start is called
            // here to fetch the animator and reparent the overlay under the HUD.
            if (_animator == null)
            {
                Start();
            }
            _animator.SetTrigger("Action");
        }

        private void Update()
        {
            if (_startDeadline != 0 && _startDeadline < Time.realtimeSinceStartup)
            {
                _startDeadline = 0;
                // With onStart false the fade hides right when the action runs; with true it stays
                // until _endDeadline, then the swim window opens.
                if (!_showOnStart)
                {
                    gameObject.SetActive(false);
                }
                EndAction();
            }
            else if(_endDeadline != 0 && _endDeadline < Time.realtimeSinceStartup)
            {
                _endDeadline = 0;
                gameObject.SetActive(false);
                _swimWindow.gameObject.SetActive(true);
            }
        }

        private void EndAction()
        {
            Debug.Log("EndAnim");
            _action?.Invoke();
        }
    }
}
