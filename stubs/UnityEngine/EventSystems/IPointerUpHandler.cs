// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity UI): implemented by components that take OnPointerUp; with no event system here, a test or the host calls it directly.
namespace UnityEngine.EventSystems
{
	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
