using DefaultNamespace.Survival.Ai.Enemy;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// An enemy is out of the fight: killed (its remains may stay as loot) or removed.
	/// </summary>
	public class EnemyDestroy : Signal<BaseEnemyManager, EnemyDestroy>
	{
	}
}
