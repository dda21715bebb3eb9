// Stand-in for UnityEngine.UI.GridLayoutGroup (Unity UI): arranges its children in a grid; only the component itself is used (no layout is computed).
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public partial class GridLayoutGroup : MonoBehaviour
	{
	}
}
