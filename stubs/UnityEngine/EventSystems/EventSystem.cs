// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the scene's input dispatcher; here only the owner a PointerEventData is made for.
namespace UnityEngine.EventSystems
{
	public partial class EventSystem : MonoBehaviour
	{
	}
}
