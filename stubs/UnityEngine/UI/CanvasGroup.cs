// Stand-in for UnityEngine.CanvasGroup (Unity UI module): keeps the group's alpha (0..1) and whether it blocks raycasts.
namespace UnityEngine
{
	public sealed partial class CanvasGroup : Behaviour
	{
		private float _alpha = 1f;

		public float alpha
		{
			get => _alpha;
			set => _alpha = Mathf.Clamp01(value);
		}

		public bool blocksRaycasts { get; set; } = true;
	}
}
