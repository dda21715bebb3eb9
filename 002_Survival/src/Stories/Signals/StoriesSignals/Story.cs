using Zenject;

namespace Stories.Signals.StoriesSignals
{
	/// <summary>
	/// A story (uid) is told.
	/// </summary>
	public class Story : Signal<string, Story>
	{
	}
}
