namespace DefaultNamespace.Survival.Ai.Enemy.Interfaces
{
	/// <summary>
	/// What an enemy manager asks of each acting component (movement or attack) on the prefab.
	/// </summary>
	public interface IEnemyAct
	{
		void Listen();
		void Unlisten();
		void Stop();
		void Pause();
		void Resume();
		void SetUid(string uid);
	}
}
