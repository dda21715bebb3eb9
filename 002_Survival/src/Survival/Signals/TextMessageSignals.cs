namespace Survival.Signals
{
	/// <summary>
	/// The text message signals as one dependency.
	/// </summary>
	public class TextMessageSignals
	{
		public readonly ShowTextMessage Show;
		public readonly HideTextMessage Hide;

		public TextMessageSignals(ShowTextMessage show, HideTextMessage hide)
		{
			Show = show;
			Hide = hide;
		}
	}
}
