using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Debug: spawns a floating pickable with this uid.
	/// </summary>
	public class TestSpawnPickable : Signal<string, TestSpawnPickable>
	{
	}
}
