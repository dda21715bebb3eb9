using Zenject;

namespace Statistics.Signals
{
	/// <summary>
	/// A named one-off event; counted like StatisticsInc.
	/// </summary>
	public class StatisticEvent : Signal<string, StatisticEvent>
	{
	}
}
