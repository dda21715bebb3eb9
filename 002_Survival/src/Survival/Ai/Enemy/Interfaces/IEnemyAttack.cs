using Construct.Model;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;

namespace Survival.Ai.Enemy.Interfaces
{
	/// <summary>
	/// The attack component of an enemy prefab: a melee attack described by text parameters, the
	/// raft piece within reach, and the wait before the next attack.
	/// </summary>
	public interface IEnemyAttack : IEnemyAct
	{
		void MeleeAttack(params string[] parameters);
		ConstructionInstance GetNearObject();
		void StartTimerForNextAttack();
	}
}
