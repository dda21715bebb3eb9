using System.Collections.Generic;
using DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier
{
	/// <summary>
	/// An island zombie: it goes for the player, attacks while in reach and goes after the player
	/// again when the player gets away; its remains stay on the island as loot.
	/// </summary>
	public class ManagerZombieSoldier : ManagerSwimmer
	{
		/// <summary>
		/// How fast it closes in, as a factor of the model's movement speed.
		/// </summary>
		protected virtual float Acceleration => 1f;

		protected override bool SinksWhenDead => false;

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
					_move.MoveTo(Acceleration, OnEndMove);
					break;
				case 1:
					_attack.MeleeAttack(_model.AttackRange.ToString(), ScoreDamage().ToString(),
						_model.AttackSpeed.ToString(), _model.Icon);
					break;
			}
		}
	}
}
