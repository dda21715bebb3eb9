using LoadLevelManager;
using Save.Models;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace DamageSystem
{
	/// <summary>
	/// Ends the run when the player's health reaches zero: the player is saved as dead with the
	/// cause (the last source of damage, or hunger or thirst), the death is counted and the
	/// GameOver scene is loaded, where the player chooses how to go on.
	/// </summary>
	public class PlayerDeath : ITickable
	{
		private readonly PlayerStatus _status;
		private readonly PlayerManager _playerManager;
		private readonly LevelManager _levelManager;
		private readonly StatisticsInc _statisticsInc;

		private string _lastDamage;
		private bool _isDead;

		public PlayerDeath(PlayerStatus status, PlayerManager playerManager, LevelManager levelManager,
			StatisticsInc statisticsInc, Damage damage, DamageWithPosition damageWithPosition)
		{
			_status = status;
			_playerManager = playerManager;
			_levelManager = levelManager;
			_statisticsInc = statisticsInc;
			damage.Listen((source, amount) => _lastDamage = source);
			damageWithPosition.Listen((source, amount, position) => _lastDamage = source);
		}

		public void Tick()
		{
			if (_isDead || _status.Health.Value > 0) return;
			_isDead = true;

			PlayerJson player = _playerManager.GetPlayerJson();
			player.IsDie = true;
			player.RespawnType = RespawnType.None;
			player.Death = Cause();
			_statisticsInc.Fire("player.death");
			_playerManager.Save();
			Debug.Log("[PlayerDeath] " + player.Death);
			_levelManager.LoadScene("GameOver");
		}

		private string Cause()
		{
			if (_status.Hunger.Value <= 0) return "Hunger";
			if (_status.Thirst.Value <= 0) return "Thirst";
			return string.IsNullOrEmpty(_lastDamage) ? "Health" : _lastDamage;
		}
	}
}
