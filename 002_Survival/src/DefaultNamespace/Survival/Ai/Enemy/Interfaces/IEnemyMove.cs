using System;

namespace DefaultNamespace.Survival.Ai.Enemy.Interfaces
{
	/// <summary>
	/// The movement component of an enemy prefab: idling, moving to the nearest raft piece or to
	/// the player, and numbered animations reported back through the callback.
	/// </summary>
	public interface IEnemyMove : IEnemyAct
	{
		void Idle(params string[] parameters);
		void MoveToNearObject(float acceleration, Action endMove);
		void MoveTo(float acceleration, Action startAttack = null);
		void StartAnimation(int index, Action endAnimation = null);
	}
}
