// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity UI): implemented by components that take OnPointerDown; with no event system here, a test or the host calls it directly.
namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
