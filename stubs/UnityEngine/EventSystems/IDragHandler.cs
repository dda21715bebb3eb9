// Stand-in for UnityEngine.EventSystems.IDragHandler (Unity UI): implemented by components that take OnDrag; with no event system here, a test or the host calls it directly.
namespace UnityEngine.EventSystems
{
	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
