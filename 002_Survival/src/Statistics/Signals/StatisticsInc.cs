using Zenject;

namespace Statistics.Signals
{
	/// <summary>
	/// Counts one more of the named statistic.
	/// </summary>
	public class StatisticsInc : Signal<string, StatisticsInc>
	{
	}
}
