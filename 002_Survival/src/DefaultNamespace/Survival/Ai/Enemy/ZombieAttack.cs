using Construct.Model;
using Survival.Ai.Enemy.Interfaces;
using Survival.Controllers;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy
{
	/// <summary>
	/// How a zombie fights: MeleeAttack(range, damage, attacks per second[, icon]) strikes the player
	/// once the wait between blows is over, if the player is within range, and reports Done; a
	/// player out of range ends the attack with Fail. Paused, the wait is held.
	/// </summary>
	public class ZombieAttack : MonoBehaviour, IEnemyAttack
	{
		private const string SOURCE = "Zombie";

		[SerializeField] private AudioClip _hit;

		[Inject] private MovementController _player;
		[Inject] private EnemyActionDone _actionDone;
		[Inject] private DamageWithPosition _damage;
		[Inject] private Damage _blow;

		private string _uid;
		private float _range;
		private int _damageValue;
		private float _nextBlow;
		private bool _isAttacking;
		private bool _isPause;
		private bool _isStop;
		private float _pauseTime;

		public void Listen()
		{
		}

		public void Unlisten()
		{
		}

		public void SetUid(string uid)
		{
			_uid = uid;
		}

		public void MeleeAttack(params string[] parameters)
		{
			if (_isStop) return;
			_range = float.Parse(parameters[0]);
			_damageValue = int.Parse(parameters[1]);
			// A blow under way keeps its time: the manager repeats the order as each attack animation ends.
			if (!_isAttacking) _nextBlow = Time.time + 1f / float.Parse(parameters[2]);
			_isAttacking = true;
		}

		public ConstructionInstance GetNearObject()
		{
			Collider[] pieces = Physics.OverlapSphere(transform.position, _range, LayerMask.GetMask("Foundation"));
			return pieces.Length > 0 ? pieces[0].GetComponent<ConstructionInstance>() : null;
		}

		public void StartTimerForNextAttack()
		{
			_nextBlow = Time.time;
		}

		private void StartAnimation(string trigger)
		{
			if (_isStop) return;
			var animator = GetComponent<Animator>();
			if (animator != null)
			{
				animator.SetTrigger(trigger);
			}
		}

		public void Stop()
		{
			_isStop = true;
			_isAttacking = false;
		}

		public void Pause()
		{
			if (_isPause) return;
			_isPause = true;
			_pauseTime = Time.time;
		}

		public void Resume()
		{
			if (!_isPause) return;
			_isPause = false;
			_nextBlow += Time.time - _pauseTime;
		}

		private void Update()
		{
			if (!_isAttacking || _isPause || _isStop || Time.time < _nextBlow) return;
			_isAttacking = false;
			Vector3 player = _player.GetPosition();
			if (Vector3.Distance(player, transform.position) > _range)
			{
				_actionDone.Fire(_uid, TypeEndAction.Fail);
				return;
			}

			StartAnimation("Attack");
			var audio = GetComponent<AudioSource>();
			if (_hit != null && audio != null)
			{
				audio.PlayOneShot(_hit);
			}

			_blow.Fire(SOURCE, _damageValue);
			_damage.Fire(SOURCE, _damageValue, transform.position);
			_actionDone.Fire(_uid, TypeEndAction.Done);
		}
	}
}
