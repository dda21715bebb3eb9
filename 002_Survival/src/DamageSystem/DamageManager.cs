using DefaultNamespace.Survival.Ai.Enemy;
using UnityEngine;

namespace DamageSystem
{
	/// <summary>
	/// Hands a weapon's hit on to the enemy that owns the struck object.
	/// </summary>
	public class DamageManager
	{
		private readonly EnemyFabric _enemyFabric;

		public DamageManager(EnemyFabric enemyFabric)
		{
			_enemyFabric = enemyFabric;
		}

		/// <summary>
		/// The struck collider may sit on a child of the enemy, so the hierarchy is searched
		/// upward for the object the fabric knows. Objects that are not enemies take no damage.
		/// </summary>
		public void DoDamage(GameObject target, float damage)
		{
			for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
			{
				BaseEnemyManager manager = _enemyFabric.GetManager(t.gameObject.GetInstanceID());
				if (manager != null)
				{
					manager.DoDamage(damage);
					return;
				}
			}
		}
	}
}
