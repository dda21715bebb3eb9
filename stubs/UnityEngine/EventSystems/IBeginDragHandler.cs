// Stand-in for UnityEngine.EventSystems.IBeginDragHandler (Unity UI): implemented by components that take OnBeginDrag; with no event system here, a test or the host calls it directly.
namespace UnityEngine.EventSystems
{
	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
