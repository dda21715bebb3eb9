using UnityEngine;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// The player takes damage from a source at a position.
	/// </summary>
	public class DamageWithPosition : Signal<string, int, Vector3, DamageWithPosition>
	{
	}
}
