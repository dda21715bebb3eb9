using UnityEngine;

namespace Survival.Views
{
	/// <summary>
	/// The wood chips effect of the axe, made once for the scene.
	/// </summary>
	public class WoodChop : MonoBehaviour
	{
	}
}
