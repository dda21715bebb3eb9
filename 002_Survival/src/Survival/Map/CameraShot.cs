using UnityEngine;

namespace Survival.Map
{
	/// <summary>
	/// A framing of the map camera, placed in the map scene (IslandsManager holds the current one).
	/// </summary>
	public class CameraShot : MonoBehaviour
	{
	}
}
