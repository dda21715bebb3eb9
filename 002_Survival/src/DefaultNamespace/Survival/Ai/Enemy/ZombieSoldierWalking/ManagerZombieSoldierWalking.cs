using DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldierWalking
{
	/// <summary>
	/// The slow island zombie: it acts as the soldier does, walking at half its pace.
	/// </summary>
	public class ManagerZombieSoldierWalking : ManagerZombieSoldier
	{
		protected override float Acceleration => 0.5f;
	}
}
