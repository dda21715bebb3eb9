using UnityEngine;

namespace Survival.Components.Tags
{
	/// <summary>
	/// Marks the player's hand, where the hook line starts.
	/// </summary>
	public class HandTag : MonoBehaviour
	{
	}
}
