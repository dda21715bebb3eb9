namespace Spreadsheets.Stepables
{
	/// <summary>
	/// Stepped once a frame, after the IStepables, while not paused.
	/// </summary>
	public interface ILateStepable
	{
		bool IsPaused { get; }
		void LateStep();
	}
}
