using DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier
{
	/// <summary>
	/// An island zombie: it goes for the player, attacks while in reach and goes after the player
	/// again when the player gets away; its remains stay on the island as loot.
	/// </summary>
	public class ManagerZombieSoldier : ManagerSwimmer
	{
		/// <summary>
		/// How fast it closes in, as a factor of the model's movement speed.
		/// </summary>
		protected virtual float Acceleration => 1f;

		protected override bool SinksWhenDead => false;

		/// <summary>
		/// Step 0 goes to the player; a Fail goes after the player again.
		/// </summary>
		protected override void Approach()
		{
			_move.MoveTo(Acceleration, OnEndMove);
		}
	}
}
