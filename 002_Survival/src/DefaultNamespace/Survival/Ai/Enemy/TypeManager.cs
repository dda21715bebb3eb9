namespace DefaultNamespace.Survival.Ai.Enemy
{
	/// <summary>
	/// Which manager EnemyFabric puts in charge of a spawned enemy. The values are stored in the
	/// island assets and in the save, so each keeps its number.
	/// </summary>
	public enum TypeManager
	{
		ZombieTutorial = 0,
		ZombieSwimmer = 1,
		ZombieSwimmerOnRaft = 2,
		ZombieCommando = 3,
		ZombieCommandoOnRaft = 4,
		ZombieSoldier = 5,
		ZombieWalking = 6,
		Shark = 7
	}
}
