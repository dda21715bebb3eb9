/*
 * Shows the first-person hand tool: it builds one hidden mesh per ArmsData entry under a parent
 * and plays that tool's draw and use animation clips on a shared Animation. Draw selects and shows
 * a tool and sets IsDrawing. Use plays the use clip and runs the caller's callbacks from a
 * coroutine. Disable hides the tool and stops pending callbacks. _nextTime is shared by Draw and
 * Use, so a use is ignored until the previous clip's time has passed.
 */
using Survival.Components;
using UnityEngine;
using Zenject;
using Survival.Components.Tags;
using System.Collections.Generic;
using Things.Enums;
using System;
using System.Collections;
using Survival.Models;


namespace Survival.Drawers {
    public class ArmsDrawer : MonoBehaviour {

        [SerializeField]
        private Animation _animator;
        private float _nextTime;
        [SerializeField]
        private Transform _parent;
        [Inject]
        private ArmsData _db;
        private ToolsSettings _current;
		private readonly List<ToolsSettings> _tools = new List<ToolsSettings>();

		public bool IsDrawing { get; private set; }

        public GameObject Current {
            get { return _current == null ? null : _current.ObjectMesh; }
        }

        /// <summary>
        /// Builds the tool list that Draw searches by Name, one inactive instance per database
        /// entry. Draw and Use can only find tools after this has run.
        /// </summary>
        private void Start() {
            IsDrawing = false;
            foreach (var item in _db.List)
            {
                var mesh = Instantiate(item.MeshObject, _parent, false);
                mesh.SetActive(false);
                var tool = new ToolsSettings() {
                    Name = item.Name,
                    ObjectMesh = mesh,
                    Draw = item.Draw,
                    Use = item.Use,
                };
                _tools.Add(tool);
            }
            _animator.Play("Idle");
        }

        public void Disable() {
            IsDrawing = false;
            // Unity's overloaded null check on the component itself, so the call after a destroy
            // does not touch a dead object. StopAllCoroutines drops any CompleteAction still
            // waiting.
            if (this != null && gameObject != null) {
                StopAllCoroutines();
			}
			if (_animator != null)
			{
				_animator.Play("Idle");
			}
			if (_current != null && _current.ObjectMesh != null) {
                _current.ObjectMesh.SetActive(false);
                _current = null;
            }

        }

        /// <summary>
        /// Does nothing while a tool is already drawn, so Disable must run before a different tool
        /// can be drawn. When several tools share the name, the last match wins.
        /// </summary>
        public void Draw(ThingUse use, string uid) {
            if (!IsDrawing) {
                foreach (var item in _tools)
                {
                    if (item.Name == uid) {
                        _current = item;
                    }
                }
                if (_current == null) {
                    return;
                }
                _current.ObjectMesh.SetActive(true);
                IsDrawing = true;
                // Use is blocked until the draw clip has finished playing.
                _nextTime = Time.time + _animator[_current.Draw].length;
                _animator.Play(_current.Draw);
            }
        }

        /// <summary>
        /// Ignored before _nextTime and when no tool is drawn. The use argument picks when the
        /// action fires and whether the mesh stays visible afterwards.
        /// </summary>
        public void Use(ThingUse use, Action action, Action actionStart) {
            if (Time.time < _nextTime) {
                return;
            }
            if (_current == null) {
                return;
            }

            // Cooldown is twice the use clip, e.g. a 1.2 s clip blocks the next use for 2.4 s.
            _nextTime = Time.time + _animator[_current.Use].length * 2f;
            _animator.Play(_current.Use);
            // Spear and fishing rod fire at half the clip (0.6 s for a 1.2 s clip) and keep the
            // mesh shown. Hook and metal hook fire at the clip's end and hide the mesh. All other
            // uses fire at the end with the mesh shown.
            if (use == ThingUse.Spear || use == ThingUse.FishingRod) {
                StartCoroutine(CompleteAction(action, _animator[_current.Use].length / 2f, true, actionStart));
            } else if (use == ThingUse.Hook || use == ThingUse.MetalHook) {
                StartCoroutine(CompleteAction(action, _animator[_current.Use].length, false, actionStart));
            } else {
                StartCoroutine(CompleteAction(action, _animator[_current.Use].length, true, actionStart));
            }
        }

        /// <summary>
        /// IsDrawing is checked only when the coroutine starts. Disable stops the coroutine, so an
        /// action still waiting after Disable never fires, and neither does actionStart if the
        /// drawer was disabled before the coroutine began.
        /// </summary>
        private IEnumerator CompleteAction(Action action, float timeBefore, bool showMesh, Action actionStart) {
            if (IsDrawing) {
                if (actionStart != null) {
                    actionStart.Invoke();
                }
                yield return new WaitForSeconds(timeBefore);
                _current.ObjectMesh.SetActive(showMesh);
                action.Invoke();
            }
        }
    }
}
