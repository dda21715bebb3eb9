namespace Survival.Signals
{
	/// <summary>
	/// How an enemy's action ended: done, failed, or a further action was added.
	/// </summary>
	public enum TypeEndAction
	{
		Done,
		Fail,
		AddAction
	}
}
