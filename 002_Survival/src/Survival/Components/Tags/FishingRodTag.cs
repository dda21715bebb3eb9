using UnityEngine;

namespace Survival.Components.Tags
{
	/// <summary>
	/// Marks the tip of the fishing rod in the scene: the float is cast from there.
	/// </summary>
	public class FishingRodTag : MonoBehaviour
	{
	}
}
