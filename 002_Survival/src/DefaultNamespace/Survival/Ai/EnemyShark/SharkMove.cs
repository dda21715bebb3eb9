/*
 * Moves a shark in one of several flag-driven modes: patrolling waypoints through chained DOTween
 * legs, chasing the player, running at the nearest raft piece, or playing a roll animation. Each
 * mode reports its end through the EnemyActionDone signal with the stored uid. Idle must run
 * first, because its first call caches the Waypoints and Animator and subscribes to tutorial
 * completion. Update moves the shark by hand for the chase and the raft run. During patrol and
 * chase it also dives under foundations or items ahead. Pause only sets a flag that makes Update
 * return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Construct.Model;
using DG.Tweening;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using ModestTree;
using Other;
using Survival.Signals;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;
using Waypoints = Other.Waypoints;

namespace DefaultNamespace.Survival.Ai.EnemyShark
{
    public class SharkMove : MonoBehaviour, IEnemyMove, IEnemyAct
    {
        /// <summary>
        /// Patrol depth below y 0. Idle and a clear path reset _deep to it.
        /// </summary>
        [SerializeField] private float _normalDeep;
        [SerializeField] private LayerMask _layerForAttack;

        [Inject] private Builder _builder;
        [Inject] private EnemyActionDone _enemyActionDone;
        [Inject] private global::Survival.Views.Movement _player;
        [Inject] private TutorialDone _tutorialDone;

        private Waypoints _patrolWayPoints;
        private Animator _animator;

        private Vector3 _nextPoint;
        private bool _patrol;
        private bool _moveToAttack;
        private bool _moveToPlayer;
        private float _speed;
        /// <summary>
        /// Current depth, raised to 1.4 times normal while diving under an obstacle.
        /// </summary>
        private float _deep;
        /// <summary>
        /// Multiplier on _speed for the chase and the raft run.
        /// </summary>
        private float _acceleration;
        /// <summary>
        /// Chase or raft target; Vector3.negativeInfinity means no raft piece was found.
        /// </summary>
        private Vector3 _target;
        /// <summary>
        /// Set by the "newplayer" parameter and cleared on tutorial completion; while set, Update
        /// does not fire AddAction.
        /// </summary>
        private bool _newPlayer;
        /// <summary>
        /// True while a dive tween runs; it blocks further obstacle checks.
        /// </summary>
        private bool _needDeep;

        /// <summary>
        /// True while the look-at after a raft run plays; it blocks obstacle checks until the
        /// patrol rotation ends, MoveTo runs or Stop runs.
        /// </summary>
        private bool _actRotation;
        private string _uid;
        private bool _isPause;
        
        /// <summary>
        /// Counts frames so the obstacle check runs on every third frame.
        /// </summary>
        private int _missFrames;

        /// <summary>
        /// Kills running tweens before starting a new patrol leg. The first call places the shark
        /// at (-16,-3,-16) from waypoint 0, facing waypoint 1.
        /// </summary>
        public void Idle(params string[] parameters)
        {
            CheckParameters(parameters);
            DOTween.Kill(transform);
            _moveToAttack = false;
            _moveToPlayer = false;
            _deep = _normalDeep;
            if (_patrolWayPoints == null)
            {
                _patrolWayPoints = GetComponent<Waypoints>();
                _animator = GetComponent<Animator>();
                transform.position = _patrolWayPoints.GetPoint(0)+ new Vector3(-16,-3,-16);
                transform.LookAt(_patrolWayPoints.GetPoint(1));
                Listen();
            }

            _animator.SetBool("Attack", false);
            _patrol = true;
            NextPoint();
        }

        private void CheckParameters(string[] parameters)
        {
            // Parsed as int, so a speed like "3.5" throws.
            _speed = int.Parse(parameters[0]);
            switch (parameters[1])
            {
                case "newplayer":
                    _newPlayer = true;
                    break;
                default:
                    _newPlayer = false;
                    break;
            }
        }

        public void StartAnimation(string trigger, Action endAnimation = null)
        {
            
        }

        /// <summary>
        /// No target leaves the current mode running. A found target switches Update to RaftAttack,
        /// and the end is reported by the signal in OnEndMove.
        /// </summary>
        public void MoveToNearObject(float acceleration, Action endMove)
        {
            try
            {
                
                if ((this.gameObject == null) || (this.transform == null)) return;
                _target = GetNearObject();
                // Vector3.Equals compares components exactly, and infinity equals itself, so the
                // no-target marker is detected.
                if(_target.Equals(Vector3.negativeInfinity)) return;
                _patrol = false;
                DOTween.Kill(this.transform);
                _acceleration = acceleration;
                _moveToPlayer = false;
                _moveToAttack = true;
            }
            catch (NullReferenceException e)
            {
                _moveToAttack = false;
                Debug.LogError("Error "+e.Message);
            }
        }

        public void MoveTo(float acceleration, Action startAttack = null)
        {
            _patrol = false;
            _moveToAttack = false;
            _actRotation = false;
            // Only a starting value: PlayerAttack refreshes the target from the player every
            // frame.
            _target = _player.transform.position;
            DOTween.Kill(transform);
            _acceleration = acceleration;
            _moveToPlayer = true;
        }

        public void SetUid(string uid)
        {
            _uid = uid;
        }

        private void Update()
        {
            if (_isPause) return;
            if (_patrol || _moveToPlayer )
            {
                CheckObjectsBeforeUs();
            }
            // The chase returns early, so only patrol and the raft run reach the AddAction
            // request.
            if (_moveToPlayer)
            {
                PlayerAttack();
                return;
            }

            if (_moveToAttack)
            {
                RaftAttack();
            }

            if (_patrol || _moveToAttack)
            {
                if (_player.transform.position.y <= 0 && !_newPlayer)
                {
                    // Fires every frame while the player is at or below y 0 and is not new.
                    _enemyActionDone.Fire(_uid, TypeEndAction.AddAction);
                }
            }
        }

        private void ChangeAngleForLimit()
        {
            if (transform.eulerAngles.x < -45)
            {
                transform.eulerAngles = new Vector3(-45, transform.eulerAngles.y, transform.eulerAngles.z);
            }

            if (transform.eulerAngles.x < 315)
            {
                transform.eulerAngles = new Vector3(315, transform.eulerAngles.y, transform.eulerAngles.z);
            }
        }

        private void CheckObjectsBeforeUs()
        {
            if (_needDeep || _actRotation) return;
            _missFrames++;
            if (_missFrames < 3) return;
            _missFrames = 0;
            // Builds the mask by layer name on each check.
            LayerMask layer = LayerMask.GetMask("Foundation", "Item");
            bool blocked = Physics.CheckSphere(transform.position, 1.5f, layer);
            if (blocked)
            {
                // Diving only from normal depth allows one dive per obstruction. Example: normal
                // depth 3 gives a dive to y -4.2 over 0.8 s, facing the chase target or current
                // waypoint lowered by 4.2.
                if (_deep == _normalDeep)
                {
                    _deep = _deep * 1.4f;
                    transform.DOLookAt((_moveToPlayer ? _target : _patrolWayPoints.GetCurrentPoint()) + Vector3.down * _deep,0.8f);
                    _needDeep = true;
                    transform.DOMoveY(-_deep, 0.8f).OnComplete(delegate  { _needDeep = false;});
                }
            }
            else
            {
                // A clear path restores normal depth for the next waypoint leg, but does not raise
                // the shark now.
                _deep = _normalDeep;
            }
        }

        private void PlayerAttack()
        {
            // A player above y 0 has left the water, so the chase fails.
            if (_player.transform.position.y > 0)
            {
                _moveToPlayer = false;
                _enemyActionDone.Fire(_uid,TypeEndAction.Fail);
                return;
            }
            _target = _player.transform.position;
            // Speed is _speed times _acceleration in units per second; Time.deltaTime scales it
            // per frame.
            float speed = _speed * Time.deltaTime * _acceleration;
            transform.position = Vector3.MoveTowards(transform.position, _target, speed);
            transform.LookAt(_target);
            float distance = (transform.position - _target).magnitude;
            // Within 1.6 units the chase ends, with a half-second glance slightly above the
            // player.
            if (distance <= 1.6f)
            {
                _moveToPlayer = false;
                transform.DOLookAt(_target + Vector3.up * 0.7f, 0.5f);
                _enemyActionDone.Fire(_uid,TypeEndAction.Done);
            }
        }

        private void RaftAttack()
        {
            if (_target.Equals(Vector3.negativeInfinity)) return;
            float speed = _speed * Time.deltaTime * _acceleration;
            transform.position = Vector3.MoveTowards(transform.position, _target, speed);
            transform.LookAt(_target);
            // Any attack-layer collider within 1.1 units ends the run before the exact target
            // point is reached.
            Collider[] hits = Physics.OverlapSphere(transform.position, 1.1f, _layerForAttack);
            if (hits.Length > 0)
            {
                OnEndMove();
                return;
            }

            if (transform.position == _target)
            {
                OnEndMove();
            }
        }

        private void OnEndMove()
        {
            _moveToAttack = false;
            // Blocks obstacle checks while the shark turns toward the piece.
            _actRotation = true;
            transform.DOLookAt(_target + Vector3.up * 0.3f, 0.5f);
            _enemyActionDone.Fire(_uid, TypeEndAction.Done);
        }

        /// <summary>
        /// Returns the position of the nearest attack-layer collider within 1000 units whose y is
        /// exactly 0, or Vector3.negativeInfinity on every failure, including a caught null
        /// reference.
        /// </summary>
        private Vector3 GetNearObject()
        {
            try
            {
                if ((this.gameObject == null) || (this.transform == null)) return Vector3.negativeInfinity;
                Collider[] hits = Physics.OverlapSphere(transform.position, 1000, _layerForAttack);
                if (hits == null) return Vector3.negativeInfinity;
                if (hits.Length > 0)
                {
                    List<Collider> pieces = hits.ToList().FindAll(f => f != null && f.transform.position.y == 0);
                    if (pieces == null || pieces.Count == 0)
                    {
                        Debug.Log("[SharkMove] Error find object for attack");
                        return Vector3.negativeInfinity;
                    }

                    if (pieces.Count > 0)
                    {
                        // Removes only the first piece whose object name contains "Boat". The loop
                        // breaks right after Remove, so the list is not enumerated after it
                        // changes.
                        foreach (var piece in pieces)
                        {
                            if (piece.gameObject != null && piece.gameObject.name.Contains("Boat"))
                            {
                                pieces.Remove(piece);
                                break;
                            }
                                
                        }
                    }

                    var orderedEnumerable = pieces.OrderBy(f => Vector3.Distance(f.transform.position, transform.position));
                    // Covers the case where the only piece left was the one removed above.
                    if (orderedEnumerable.IsEmpty()) return Vector3.negativeInfinity;
                    Collider nearest = orderedEnumerable.FirstOrDefault();
                    if (nearest == null)
                    {
                        Debug.Log("[SharkMove] Error find object for attack");
                        return Vector3.negativeInfinity;
                    }

                    return nearest.transform.position;
                }

                Debug.Log("[SharkMove] Error find object for attack");
                return Vector3.negativeInfinity;
            }
            catch (NullReferenceException e)
            {
                Debug.LogError("Null in [SharkMove].GetNearObject!!! "+e.Message);
                return Vector3.negativeInfinity;
            }
        }

        private void NextPoint()
        {
            if (!_patrol) return;
            // A new waypoint is taken at the current depth. The move's OnComplete calls NextPoint
            // again, so patrol loops until _patrol is cleared.
            _nextPoint = _patrolWayPoints.GetNextPoint() + Vector3.down * _deep;
            float time = GetTime(_nextPoint);
            transform.DOLookAt(_nextPoint, 2).OnComplete(OnEndRotation);
            transform.DOMove(_nextPoint, time).SetEase(Ease.Linear).OnComplete(NextPoint);
            // A patrol started while paused (the raft piece bitten through on the pause) waits for Resume.
            if (_isPause) transform.DOPause();
            // Resizes the waypoint area from the builder on every leg.
            _patrolWayPoints.SetSizeArea(_builder.GetRecommenedDistance());
        }

        private void OnEndRotation()
        {
            _actRotation = false;
        }

        private float GetTime(Vector3 endPoint)
        {
            float distance = (endPoint - transform.position).magnitude;
            // Legs over 150 units run at double speed. Example: speed 5 gives 20 s for 200 units
            // and 20 s for 100 units.
            return distance > 150 ? distance / (_speed * 2) : distance / _speed;
        }

        public void Stop()
        {
            _moveToAttack = false;
            _moveToPlayer = false;
            _actRotation = false;
            _patrol = false;
            DOTween.Kill(transform);
            // Stop disables the Animator; Idle only sets its Attack bool.
            _animator.enabled = false;
        }

        public void Pause()
        {
            if (_isPause) return;
            _isPause = true;
        }

        public void Resume()
        {
            if (!_isPause) return;
            _isPause = false;
        }

        public void Move(Vector3 point, float time)
        {
            
        }
        /// <summary>
        /// Index 1 sinks the shark to y -0.5 and rolls it to 180 degrees on z over 0.75 s, then
        /// reports Done. Other indices do nothing and report nothing.
        /// </summary>
        public void StartAnimation(int index ,Action endAnimation)
        {
            if (index == 1)
            {
                transform.DOMoveY(-0.5f,0.75f);
                transform.DORotate(new Vector3(0,0,180),0.75f).OnComplete(OnEndAnimation);
            }
        }

        private void OnEndAnimation()
        {
            _enemyActionDone.Fire(_uid,TypeEndAction.Done);
        }

        public void Listen()
        {
            _tutorialDone.Listen(OnDoneTutorial);
        }

        private void OnDoneTutorial()
        {
            _newPlayer = false;
        }

        public void Unlisten()
        {
            _tutorialDone.Unlisten(OnDoneTutorial);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!_moveToAttack) return;
            // During a raft run, entering a trigger on layer 0 or 19 ends the run as if the target
            // were reached.
            if (other.gameObject.layer == 0 || other.gameObject.layer == 19)
            {
                OnEndMove();
            }
        }
    }
}
