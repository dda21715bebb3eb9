using System.Collections.Generic;
using Survival.Signals;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier
{
	/// <summary>
	/// An island zombie: it goes for the player, attacks while in reach and goes after the player
	/// again when the player gets away; its remains stay on the island as loot.
	/// </summary>
	public class ManagerZombieSoldier : BaseEnemyManager
	{
		/// <summary>
		/// How fast it closes in, as a factor of the model's movement speed.
		/// </summary>
		protected virtual float Acceleration => 1f;

		/// <summary>
		/// Step 0 goes to the player, step 1 attacks and repeats on Done; a Fail goes after the
		/// player again.
		/// </summary>
		public override void ActionStart()
		{
			if (_sequence == null)
			{
				_sequence = new List<Step>
				{
					new Step(0, 1, 0),
					new Step(1, 1, 0),
				};
			}

			if (_isDie) return;

			switch (_markerForSequence)
			{
				case 0:
					_damageable.CreateEnemyMarker(false);
					_move.MoveTo(Acceleration, OnReach);
					break;
				case 1:
					_attack.MeleeAttack(_model.AttackRange.ToString(), ScoreDamage().ToString(),
						_model.AttackSpeed.ToString(), _model.Icon);
					break;
			}
		}

		private void OnReach()
		{
			_actionDone.Fire(GetUid, TypeEndAction.Done);
		}

		protected override void OnDie()
		{
			if (_isDie) return;
			_isDie = true;
			_barPanel.Show(false);
			_barPanel.AvailableToShow = false;
			_damageable.DestroyEnemyMarker();
			_damageable.OnDie();
			_attack.Stop();
			_attack.Unlisten();
			_move.Stop();
			_addExpirience.Fire(GetModel.Exp);
			MakeDropContainer();
			_damageable.CreateMarkerForPickUp();
		}
	}
}
