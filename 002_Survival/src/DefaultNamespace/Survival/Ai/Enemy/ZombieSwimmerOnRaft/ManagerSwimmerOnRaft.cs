using System.Collections.Generic;
using Survival.Ai.Vehicles;
using Survival.Signals;
using Zenject;
using DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerOnRaft
{
	/// <summary>
	/// A zombie brought by the big raft. It waits aboard until the raft reaches the player's raft,
	/// then leaves it, swims over, climbs aboard and attacks until killed; its remains stay as loot.
	/// </summary>
	public class ManagerSwimmerOnRaft : ManagerSwimmer
	{
		private const string VEHICLE = "BigRaft";

		[Inject] private VehicleManagement _vehicleManagement;

		/// <summary>
		/// Step 0 rides the raft, step 1 goes for the player, step 2 attacks and repeats on Done; a
		/// Fail goes after the player again.
		/// </summary>
		public override void ActionStart()
		{
			if (_sequence == null)
			{
				_sequence = new List<Step>
				{
					new Step(0, 1, 0),
					new Step(1, 2, 1),
					new Step(2, 2, 1),
				};
			}

			if (_isDie) return;

			switch (_markerForSequence)
			{
				case 0:
					_damageable.CreateEnemyMarker(false);
					_move.Idle();
					break;
				case 1:
					Approach();
					break;
				case 2:
					_attack.MeleeAttack(_model.AttackRange.ToString(), ScoreDamage().ToString(),
						_model.AttackSpeed.ToString(), _model.Icon);
					break;
			}
		}

		/// <summary>
		/// At the raft's first stop (point 1) the passengers get off and the raft sails on.
		/// </summary>
		protected override void OnVehicleMoved(string name, int point)
		{
			if (!name.Equals(VEHICLE) || point != 1 || _isDie || _markerForSequence != 0) return;
			_vehicleManagement.Fire(VEHICLE, new VehiclesSpawingManager.VehicleChanges(1f, true));
			_actionDone.Fire(GetUid, TypeEndAction.Done);
		}
	}
}
