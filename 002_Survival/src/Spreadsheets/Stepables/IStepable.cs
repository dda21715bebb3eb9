namespace Spreadsheets.Stepables
{
	/// <summary>
	/// Stepped once a frame by the Stepper while not paused.
	/// </summary>
	public interface IStepable
	{
		bool IsPaused { get; }
		void Step();
	}
}
