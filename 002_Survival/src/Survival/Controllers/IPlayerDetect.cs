namespace Survival.Controllers
{
	/// <summary>
	/// Told by TriggerPlayerDetect when the player comes into its trigger and leaves it.
	/// </summary>
	public interface IPlayerDetect
	{
		void PlayerDetect(bool inside);
	}
}
