// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity UI): a touch or click as handed to the pointer handlers; whoever taps fills it in.
namespace UnityEngine.EventSystems
{
	public partial class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}

		public Vector2 position { get; set; }

		public Vector2 pressPosition { get; set; }

		public Vector2 delta { get; set; }

		public GameObject pointerEnter { get; set; }
	}
}
