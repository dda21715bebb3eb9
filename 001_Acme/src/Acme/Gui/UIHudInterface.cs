using UnityEngine;

namespace Acme.Gui
{
	/// <summary>
	/// The scene's interface layer: windows and their panels are placed under it.
	/// </summary>
	public class UIHudInterface : MonoBehaviour
	{
	}
}
