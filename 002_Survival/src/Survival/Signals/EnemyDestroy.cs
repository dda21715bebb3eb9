using DefaultNamespace.Survival.Ai.Enemy;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// An enemy left the game (killed or removed).
	/// </summary>
	public class EnemyDestroy : Signal<BaseEnemyManager, EnemyDestroy>
	{
	}
}
