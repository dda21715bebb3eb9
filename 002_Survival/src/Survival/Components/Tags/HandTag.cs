using UnityEngine;

namespace Survival.Components.Tags
{
	/// <summary>
	/// Marks the player's hand in the scene: the hook's line starts there.
	/// </summary>
	public class HandTag : MonoBehaviour
	{
	}
}
