// Stand-in for UnityEngine.EventSystems.IEndDragHandler (Unity UI): implemented by components that take OnEndDrag; with no event system here, a test or the host calls it directly.
namespace UnityEngine.EventSystems
{
	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
