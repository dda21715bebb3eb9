// Stand-in for UnityEngine.UI.Button (Unity UI): a tap is onClick.Invoke(), which calls the listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}
