using System.Collections.Generic;
using Survival.Signals;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI
{
	/// <summary>
	/// A zombie that swims up to the raft on its own, climbs aboard and attacks until killed; its
	/// remains stay as loot.
	/// </summary>
	public class ManagerSwimmer : BaseEnemyManager
	{
		/// <summary>
		/// Step 0 goes for the player, step 1 attacks and repeats on Done; a Fail (the player got
		/// away) goes after the player again.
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
					Approach();
					break;
				case 1:
					_attack.MeleeAttack(_model.AttackRange.ToString(), ScoreDamage().ToString(),
						_model.AttackSpeed.ToString(), _model.Icon);
					break;
			}
		}

		/// <summary>
		/// Step 0: swims to the player and climbs aboard, as the tutorial zombie does.
		/// </summary>
		protected virtual void Approach()
		{
			_move.MoveTo(1f, OnEndMove);
		}

		/// <summary>
		/// Whether the remains sink a little (in the water) or stay where the body fell.
		/// </summary>
		protected virtual bool SinksWhenDead => true;

		protected void OnEndMove()
		{
			_actionDone.Fire(GetUid, TypeEndAction.Done);
		}

		/// <summary>
		/// The body is not removed: it becomes a drop container with a loot marker and sinks a
		/// little in the water. Looting it removes the enemy through the fabric.
		/// </summary>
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
			if (SinksWhenDead)
				_damageable.DrownShallowly();
		}
	}
}
