// Stand-in for UnityEngine.UI.Graphic (Unity UI): the base of drawn UI elements; keeps its colour and raycast flag.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract partial class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;

		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform => (RectTransform)transform;
	}
}
