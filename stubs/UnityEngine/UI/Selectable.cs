// Stand-in for UnityEngine.UI.Selectable (Unity UI): the base of controls the player can use; keeps whether it is interactable.
namespace UnityEngine.UI
{
	public partial class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}
}
