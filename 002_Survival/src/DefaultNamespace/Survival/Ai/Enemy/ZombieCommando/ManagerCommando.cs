using DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieCommando
{
	/// <summary>
	/// The armed zombie that comes alone: it acts as the swimmer does; its model (EnemyModels
	/// "ZombieCommando") makes it tougher and harder-hitting.
	/// </summary>
	public class ManagerCommando : ManagerSwimmer
	{
	}
}
