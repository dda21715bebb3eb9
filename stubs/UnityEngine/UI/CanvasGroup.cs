// Stand-in for UnityEngine.CanvasGroup (Unity UI module): keeps the group's alpha and whether it blocks raycasts.
namespace UnityEngine
{
	public sealed partial class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;

		public bool blocksRaycasts { get; set; } = true;
	}
}
