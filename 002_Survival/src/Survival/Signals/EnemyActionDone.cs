using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// An enemy (uid) ended an action and how.
	/// </summary>
	public class EnemyActionDone : Signal<string, TypeEndAction, EnemyActionDone>
	{
	}
}
