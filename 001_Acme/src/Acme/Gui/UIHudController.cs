using UnityEngine;

namespace Acme.Gui
{
	/// <summary>
	/// The scene's HUD-control layer: HUD panels and the controls are placed under it.
	/// </summary>
	public class UIHudController : MonoBehaviour
	{
	}
}
