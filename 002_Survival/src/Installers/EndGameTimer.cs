using Zenject;

namespace Installers
{
	/// <summary>
	/// A GameTimer ended (or was ended early by its owner): carries the timer id.
	/// </summary>
	public class EndGameTimer : Signal<int, EndGameTimer>
	{
	}
}
