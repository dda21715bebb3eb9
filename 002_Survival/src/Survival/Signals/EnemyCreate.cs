using DefaultNamespace.Survival.Ai.Enemy;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// An enemy has been spawned and started.
	/// </summary>
	public class EnemyCreate : Signal<BaseEnemyManager, EnemyCreate>
	{
	}
}
