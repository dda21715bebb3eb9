/*
 * Throws a hook from the player's hand along a simulated arc, finds where it lands, collects
 * pickable objects around it and reels it back toward the camera. Input goes through PressStart,
 * Press and StopPress. They step a None → Drop → Pull state machine and compute the throw or reel
 * force. Drop launches the hook with the last force from Press, and Update then moves it each
 * frame. A Water or Item hit calls the onCollide callback set by Listen, and any other hit calls
 * onMiss. Take then hides the hook and returns what it collected.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Survival.Components;
using Survival.Components.Tags;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Survival.Drawers
{
    public class HookDrawer : MonoBehaviour
    {
        /// <summary>
        /// Divides _speed to give the reel-in speed: with _speed 30 and this at 3, the hook returns
        /// at 10 units per second.
        /// </summary>
        [SerializeField] private float _hookBackSpeed = 3f;
        [SerializeField] private LineRenderer _line;
        [SerializeField] private float _speed;
        [SerializeField] private float _gravity;
        /// <summary>
        /// _mask selects what the landed hook collects through its overlap sphere; _maskHit selects
        /// what stops it in flight.
        /// </summary>
        [SerializeField] private LayerMask _mask, _maskHit;
        [Header("-----Drop Object Mesh-----")]
        [SerializeField] private MeshFilter _mesh;
        /// <summary>
        /// Objects attached to the hook since the last Take; Take destroys them and clears the
        /// list.
        /// </summary>
        private readonly List<PickableComponent> _pickable = new List<PickableComponent>();
        [Inject] private ArmsDrawer _armsDrawer;
        [Inject] AddSpecialItem _getSpecial;

        [Inject] EventMessage _eventMessage;
        
        /// <summary>
        /// Seconds of pressing needed to reach full throw force in Press.
        /// </summary>
        private float _actionTime = 0.1f;

        private Action<double> _onCollide;
        private Action _onMiss;
        private int _defaultMask;
        private float _pressTime, _force, _hookStartPullDist;
        /// <summary>
        /// Rotation the hook eases to while reeling; a Water or Item hit sets it to the hook's yaw
        /// and roll with the X angle zeroed.
        /// </summary>
        private Quaternion _finalLook = Quaternion.identity;
        private Vector2 _vector2Temp1, _vector2Temp2;
        private Transform _camera, _hand;
        private Vector3 _velocity, _position, _previous;
        private RaycastHit _hit;
        private bool _flying;
        private HookState _state;

        /// <summary>
        /// Forward component of the local throw direction used by Drop; set to 1 in Start and again
        /// on every hit.
        /// </summary>
        public float DropSpeed { get; set; }

        private bool _pull;

        /// <summary>
        /// Caches the hand and camera transforms that Update and Drop use, then hides the hook so
        /// Update does not run until Drop activates it.
        /// </summary>
        private void Start()
        {
            DropSpeed = 1;
            _hand = FindObjectOfType<HandTag>().transform;
            _camera = Camera.main.transform;
            gameObject.SetActive(false);
            _defaultMask = LayerMask.NameToLayer("Default");
        }

        private void Update()
        {
            // The rope is redrawn every frame from the hand to the hook.
            _line.SetPosition(0, _hand.position);
            _line.SetPosition(1, transform.position);

            if (_flying)
            {
                // Position is integrated by hand from _velocity rather than by a rigidbody, so
                // collisions are found by casting along the segment travelled.
                _position += _velocity * Time.deltaTime;
                Vector3 move = _position - _previous;
                float distance = move.magnitude;
                // If distance is zero this division gives NaN components; the distance > 0 checks skip the
                // raycast and the LookRotation below.
                move /= distance;
                if (distance > 0f)
                {
                    // Casting from _previous to the new position catches surfaces the hook would
                    // otherwise pass through in one fast frame.
                    if (Physics.Raycast(_previous, move, out _hit, distance, _maskHit))
                    {
                        _flying = false;
                        DropSpeed = 1f;
                        _position = _hit.point;
                        transform.position = _hit.point;
                        #region CheckTagRaycast

                        // Only Water or Item surfaces count as a catch, and onCollide gets the
                        // horizontal camera-to-hook distance. Both callbacks come from Listen and
                        // are invoked without a null check, so Listen must run before a throw
                        // lands.
                        if (_hit.collider.CompareTag("Water") || _hit.collider.CompareTag("Item"))
                        {
                            _finalLook = Quaternion.Euler(0f, transform.eulerAngles.y, transform.eulerAngles.z);
                            _onCollide.Invoke(HookDistanceAtCamInV2());
                        }
                        else
                        {
                            _onMiss.Invoke();
                            _eventMessage.Fire("HookNotEnoughDistance", EventMessageType.Timer);
                        }

                        #endregion
                    }
                }

                // _previous is read before the transform moves, so the next cast starts from the
                // position the hook had at the start of this frame; after a hit, _position is the
                // hit point and the hook stays there.
                _previous = transform.position;

                transform.position = _position;
                // Gravity is applied after the position step, so it bends the path from the next
                // frame on.
                _velocity.y -= _gravity * Time.deltaTime;

                // The hook points along its travel direction; skipped when it did not move,
                // because move then holds NaN.
                if (distance > 0f)
                    transform.rotation = Quaternion.LookRotation(move);
            }
            else
            {
                // Once landed, the hook collects every collider on _mask within radius 1, every
                // frame. Each one must carry a PickableComponent, since that component is used
                // without a null check.
                Collider[] res = Physics.OverlapSphere(transform.position, 1f, _mask);
                
                foreach (var obj in res)
                {
                    D.Log("Overlap", obj.name);
                    if (obj.GetComponent<FloatingItemComponent>())
                        obj.GetComponent<FloatingItemComponent>().IsFloating = false;
                    var pickable = obj.GetComponent<PickableComponent>();
                    pickable.Disable();
                    pickable.IsPickable = false;
                    // Parenting to the hook and tweening to its centre over 0.4 seconds makes the
                    // object travel with the hook while it reels in.
                    obj.transform.SetParent(transform);
                    obj.transform.DOLocalMove(Vector3.zero, 0.4f);
                    _pickable.Add(pickable);
                }
            }

            // _pull is set by a PressStart in the Pull state and cleared by StopPress, so reeling
            // runs only between those two calls.
            if (_pull)
            {
                HookMoveToCam();
            }
        }

        /// <summary>
        /// Moves the hook horizontally toward the camera, keeping its own height, and eases its
        /// rotation toward _finalLook. With t = 60 × deltaTime the lerp reaches 1 at 60 frames per
        /// second and is clamped to 1 above that, so the rotation settles almost at once.
        /// </summary>
        private void HookMoveToCam()
        {
            if (transform.rotation != _finalLook)
                transform.rotation = Quaternion.Lerp(transform.rotation, _finalLook, 60 * Time.deltaTime);

            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_camera.position.x,
                transform.position.y, _camera.position.z), _speed / _hookBackSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Distance from hook to camera on the ground plane, ignoring height; used as the catch
        /// distance and as the reference for the pull force.
        /// </summary>
        private float HookDistanceAtCamInV2()
        {
            _vector2Temp1.Set(transform.position.x, transform.position.z);
            _vector2Temp2.Set(_camera.position.x, _camera.position.z);
            return Mathf.Clamp(Vector2.Distance(_vector2Temp1, _vector2Temp2), 0f, int.MaxValue);
        }

        /// <summary>
        /// Launches the hook from the hand along the camera's facing, using _force from the latest
        /// Press. For example, _speed 10, DropSpeed 1 and force 1 give a local velocity of (0, 2.5,
        /// 10), a slight upward arc. A force of 0 leaves the hook resting at the hand.
        /// </summary>
        public void Drop()
        {
            _line.positionCount = 2;
            transform.position = _hand.transform.position;
            transform.rotation = _camera.transform.rotation;
            gameObject.SetActive(true);
            _position = transform.position;
            _previous = _position;
            _velocity = _speed * transform.TransformDirection(new Vector3(0, 0.25f, DropSpeed) * _force);
            _flying = true;
        }

        /// <summary>
        /// Ends a throw: hides the hook, collapses the rope and sorts what was collected. Special
        /// objects go through the AddSpecialItem signal instead of the returned list, and every
        /// collected object is destroyed either way. The array holds one Uid per ordinary object,
        /// so two objects with the same Uid give two entries. With nothing collected, a failure
        /// message fires and the array is empty.
        /// </summary>
        public string[] Take()
        {
            gameObject.SetActive(false);
            _line.SetPosition(0, Vector3.zero);
            _line.SetPosition(1, Vector3.zero);
            List<string> objects = new List<string>();
            bool isSpecialObject = false;
            for (int i = 0; i < _pickable.Count; i++)
            {
                if (_pickable[i].Special == false)
                {
                    objects.Add(_pickable[i].Uid);
                }
                else
                {
                    _getSpecial.Fire(_pickable[i].Uid);
                    isSpecialObject = true;
                }

                _pickable[i].Destroy();
            }

            _pickable.Clear();
            // Resets the state machine so the next PressStart begins a new throw.
            _state = HookState.None;

            if (objects.Count == 0 && !isSpecialObject)
            {
                _eventMessage.Fire("HookingNotSucces", EventMessageType.Timer);
            }
            
            return objects.ToArray();
        }

        public void Listen(Action<double> onCollide, Action onMiss)
        {
            _onCollide = onCollide;
            _onMiss = onMiss;
        }

        public void Unlisten()
        {
            _onCollide = null;
            _onMiss = null;
        }
                
        /// <summary>
        /// Each call advances the throw. The first sets the drop mesh and starts timing the throw
        /// force. The second switches to Pull and records the starting distance. Any later call
        /// starts reeling.
        /// </summary>
        public void PressStart()
        {
            if (_state == HookState.None)
            {
                SetDropObjectMesh();
                _state = HookState.Drop;
                _pressTime = Time.time;
            }
            else if (_state == HookState.Drop)
            {
                _state = HookState.Pull;
                _hookStartPullDist = HookDistanceAtCamInV2();
            }
            else
            {
                _pull = true;
            }
        }

        private string _objectName;

        /// <summary>
        /// Copies the mesh of the item held in the arms onto the hook's drop object. It skips the
        /// copy when nothing is held or when an object with the same name was already applied.
        /// </summary>
        private void SetDropObjectMesh()
        {
            var currentObj = _armsDrawer.Current;
            
            if (currentObj == null || _objectName == currentObj.name) return;
            
            MeshFilter meshFilter = currentObj.GetComponentInChildren<MeshFilter>();
            _mesh.mesh = meshFilter.mesh;
            _objectName = currentObj.name;
        }
        
        /// <summary>
        /// Returns the force for the current state. In Drop it grows linearly with press time: 0.05
        /// s with _actionTime 0.1 gives 0.5, and anything past 0.1 s gives 1. In Pull it is the
        /// current horizontal distance over the distance at the start of the pull, so it starts at
        /// 1 and falls as the hook comes in; a zero start distance yields 0. In None it is 0.
        /// </summary>
        public float Press()
        {
            _force = 0;
            
            if (_state == HookState.Drop)
            {
                _force = Mathf.Clamp((Time.time - _pressTime) / _actionTime, 0, 1f);
            }
            else if (_state == HookState.Pull)
            {
                _force = _hookStartPullDist == 0 ? 0 : HookDistanceAtCamInV2() / _hookStartPullDist;
            }

            return _force;
        }

        public void Release()
        {
        }
        
        public void StopPress()
        {
            _pull = false;
        }
        
        /// <summary>
        /// Returns to None and stops reeling. Unlike Take, it does not hide the hook or clear
        /// collected objects.
        /// </summary>
        public void HookDefaulState()
        {
            _state = HookState.None;
            StopPress();
        }

        enum HookState
        {
            None,
            Drop,
            Pull
        }
    }
}
