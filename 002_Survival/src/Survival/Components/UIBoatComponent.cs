using UnityEngine;

namespace Survival.Components
{
	/// <summary>
	/// Marks a boat's collider, so looking at it in reach offers the boat action.
	/// </summary>
	public class UIBoatComponent : MonoBehaviour
	{
	}
}
