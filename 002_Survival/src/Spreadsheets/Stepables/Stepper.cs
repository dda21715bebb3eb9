using System.Collections.Generic;
using Zenject;

namespace Spreadsheets.Stepables
{
	/// <summary>
	/// Each frame steps every bound IStepable, then every ILateStepable, skipping the paused ones.
	/// </summary>
	public class Stepper : ITickable
	{
		private readonly List<IStepable> _stepables;
		private readonly List<ILateStepable> _lateStepables;

		public Stepper(List<IStepable> stepables, List<ILateStepable> lateStepables)
		{
			_stepables = stepables;
			_lateStepables = lateStepables;
		}

		public void Tick()
		{
			foreach (var stepable in _stepables)
			{
				if (!stepable.IsPaused)
					stepable.Step();
			}
			foreach (var stepable in _lateStepables)
			{
				if (!stepable.IsPaused)
					stepable.LateStep();
			}
		}
	}
}
