namespace Survival.Widgets.Enums
{
	/// <summary>
	/// Which vital a restore button refills.
	/// </summary>
	public enum RestoringType
	{
		Hunger,
		Thirst
	}
}
