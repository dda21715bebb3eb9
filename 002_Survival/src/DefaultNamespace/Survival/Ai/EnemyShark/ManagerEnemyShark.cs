using System.Collections.Generic;
using Construct.Model;
using DefaultNamespace.Survival.Ai.Enemy;
using Quests;
using Survival.Signals;
using Zenject;

namespace DefaultNamespace.Survival.Ai.EnemyShark
{
	/// <summary>
	/// Runs the shark through SharkMove and SharkAttack: it patrols around the raft, now and then
	/// swims at the nearest raft piece and bites it until the piece breaks, and goes for the player
	/// whenever the player is in the water. It dies through the base path (its body is removed),
	/// and EnemySpawingManager brings a new one.
	/// </summary>
	public class ManagerEnemyShark : BaseEnemyManager
	{
		[Inject] private Builder _builder;
		[Inject] private TutorialManager _tutorialManager;

		/// <summary>
		/// 0 patrol: Done (time for a raft attack) → 1, AddAction (player in the water) → 4.
		/// 1 swim to the raft: Done → 2, Fail → 0, AddAction → 4. 2 bite the raft: Done (the piece
		/// breaks) → 3. 3 remove the piece → 0. 4 chase the player: Done (in reach) → 5, Fail (the
		/// player left the water) → 0. 5 bite the player: Done → 4.
		/// </summary>
		public override void ActionStart()
		{
			if (_sequence == null)
			{
				_sequence = new List<Step>
				{
					new Step(0, 1, 0, 4),
					new Step(1, 2, 0, 4),
					new Step(2, 3, 0),
					new Step(3, 0, 0),
					new Step(4, 5, 0),
					new Step(5, 4, 0),
				};
			}

			if (_isDie) return;

			switch (_markerForSequence)
			{
				case 0:
					_move.Idle(((int) _model.MovementSpeed).ToString(), TutorDone() ? "normal" : "newplayer");
					_attack.StartTimerForNextAttack();
					break;
				case 1:
					_move.MoveToNearObject(2f, null);
					break;
				case 2:
					_attack.MeleeAttack(TutorDone() ? "normal" : "tutorial");
					break;
				case 3:
					var piece = _attack.GetNearObject();
					if (piece != null)
					{
						_builder.RemoveObject(piece.Uid);
					}

					_attack.Stop();
					_actionDone.Fire(GetUid, TypeEndAction.Done);
					break;
				case 4:
					_move.MoveTo(3f);
					break;
				case 5:
					_attack.MeleeAttack("player", ScoreDamage().ToString(), _model.AttackSpeed.ToString());
					break;
			}
		}

		private bool TutorDone()
		{
			return _tutorialManager.GetJson() != null && _tutorialManager.GetJson().IsTutorialDone;
		}
	}
}
