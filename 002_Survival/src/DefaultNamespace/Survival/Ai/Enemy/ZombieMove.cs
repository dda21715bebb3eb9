using System;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using DG.Tweening;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy
{
	/// <summary>
	/// How a zombie moves: it swims or walks at _speed, at its own height, to the nearest raft piece
	/// or after the player, whom it reaches by climbing to the player's height (aboard the raft), and
	/// plays numbered animations (trigger "Action"+index) that report their end after _animationTime.
	/// Paused, it stands still; stopped, it never moves or reports again.
	/// </summary>
	public class ZombieMove : MonoBehaviour, IEnemyMove
	{
		[SerializeField] private float _speed = 1.5f;
		[SerializeField] private float _reach = 1.2f;
		[SerializeField] private float _animationTime = 1f;

		[Inject] private MovementController _player;

		private Animator _animator;
		private Vector3 _target;
		private bool _toPlayer;
		private bool _isMoving;
		private float _acceleration;
		private Action _onArrive;
		private bool _isPause;
		private bool _isStop;

		public void Listen()
		{
		}

		public void Unlisten()
		{
		}

		public void SetUid(string uid)
		{
		}

		public void Idle(params string[] parameters)
		{
			_isMoving = false;
			Trigger("Idle");
		}

		/// <summary>
		/// Heads for the nearest raft piece (Foundation layer), or the raft's centre when none is
		/// found.
		/// </summary>
		public void MoveToNearObject(float acceleration, Action endMove)
		{
			Collider[] pieces = Physics.OverlapSphere(transform.position, 100f, LayerMask.GetMask("Foundation"));
			_target = Vector3.zero;
			float best = float.MaxValue;
			foreach (var piece in pieces)
			{
				float distance = Vector3.Distance(piece.transform.position, transform.position);
				if (distance < best)
				{
					best = distance;
					_target = piece.transform.position;
				}
			}

			StartMove(false, acceleration, endMove);
		}

		public void MoveTo(float acceleration, Action startAttack = null)
		{
			StartMove(true, acceleration, startAttack);
		}

		public void StartAnimation(int index, Action endAnimation = null)
		{
			if (_isStop) return;
			Trigger("Action" + index);
			if (endAnimation != null)
			{
				DOVirtual.DelayedCall(_animationTime, () => End(endAnimation));
			}
		}

		public void Stop()
		{
			_isStop = true;
			_isMoving = false;
			transform.DOKill();
		}

		public void Pause()
		{
			_isPause = true;
			transform.DOPause();
		}

		public void Resume()
		{
			_isPause = false;
			transform.DOPlay();
		}

		private void StartMove(bool toPlayer, float acceleration, Action onArrive)
		{
			if (_isStop) return;
			transform.DOKill();
			_toPlayer = toPlayer;
			_acceleration = acceleration;
			_onArrive = onArrive;
			_isMoving = true;
			Trigger("Move");
		}

		private void Update()
		{
			if (!_isMoving || _isPause || _isStop) return;
			Vector3 target = _toPlayer ? _player.GetPosition() : _target;
			target.y = transform.position.y;
			transform.position = Vector3.MoveTowards(transform.position, target, _speed * _acceleration * Time.deltaTime);
			transform.LookAt(target);
			if (Vector3.Distance(transform.position, target) > _reach) return;
			_isMoving = false;
			if (_toPlayer) transform.position = new Vector3(transform.position.x, _player.GetPosition().y, transform.position.z);
			Action arrive = _onArrive;
			_onArrive = null;
			arrive?.Invoke();
		}

		private void End(Action endAnimation)
		{
			if (_isStop || this == null) return;
			endAnimation();
		}

		private void Trigger(string name)
		{
			if (_animator == null)
			{
				_animator = GetComponent<Animator>();
			}

			if (_animator != null)
			{
				_animator.SetTrigger(name);
			}
		}
	}
}
