using Zenject;

namespace Statistics.Signals
{
	/// <summary>
	/// Adds an amount to the named statistic.
	/// </summary>
	public class StatisticsAdd : Signal<string, double, StatisticsAdd>
	{
	}
}
