using DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerOnRaft;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieCommandoOnRaft
{
	/// <summary>
	/// The armed zombie brought by the big raft: it acts as the raft swimmer does, with the
	/// stronger "ZombieCommandoOnRaft" model.
	/// </summary>
	public class ManagerCommandoOnRaft : ManagerSwimmerOnRaft
	{
	}
}
