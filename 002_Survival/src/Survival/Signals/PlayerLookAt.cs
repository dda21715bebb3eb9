using UnityEngine;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Turns the player's view to a point over the given seconds.
	/// </summary>
	public class PlayerLookAt : Signal<Vector3, float, PlayerLookAt>
	{
	}
}
