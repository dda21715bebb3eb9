using DefaultNamespace.Survival.Ai.Enemy;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// An enemy came into the game.
	/// </summary>
	public class EnemyCreate : Signal<BaseEnemyManager, EnemyCreate>
	{
	}
}
