// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity UI): implemented by components that take OnPointerClick; with no event system here, a test or the host calls it directly.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
