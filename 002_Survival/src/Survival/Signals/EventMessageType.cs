namespace Survival.Signals
{
	/// <summary>
	/// The kind of a short message to the player.
	/// </summary>
	public enum EventMessageType
	{
		Start,
		Finish,
		Timer,
		Status,
		DayLight,
		MoonLight
	}
}
