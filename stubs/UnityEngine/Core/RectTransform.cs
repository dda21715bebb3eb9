// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform with a UI rectangle (anchors, pivot,
// size); anchoredPosition follows localPosition relative to the anchors in the parent's rectangle.
namespace UnityEngine
{
	public partial class RectTransform : Transform
	{
		internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 _pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 _sizeDelta = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		public Vector2 pivot
		{
			get => _pivot;
			set => _pivot = value;
		}

		public Vector2 sizeDelta
		{
			get => _sizeDelta;
			set => _sizeDelta = value;
		}

		public Vector2 anchoredPosition
		{
			get
			{
				Vector2 reference = AnchorReference();
				return new Vector2(localPosition.x - reference.x, localPosition.y - reference.y);
			}
			set
			{
				Vector2 reference = AnchorReference();
				localPosition = new Vector3(value.x + reference.x, value.y + reference.y, localPosition.z);
			}
		}

		/// <summary>The rectangle in local space: the size from sizeDelta and the anchors' share of the parent.</summary>
		public Rect rect
		{
			get
			{
				Vector2 parentSize = ParentSize();
				Vector2 size = _sizeDelta + new Vector2(parentSize.x * (_anchorMax.x - _anchorMin.x), parentSize.y * (_anchorMax.y - _anchorMin.y));
				return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
			}
		}

		private Vector2 ParentSize() => _parent is RectTransform p ? p.rect.size : Vector2.zero;

		private Vector2 AnchorReference()
		{
			if (!(_parent is RectTransform p))
				return Vector2.zero;
			Rect r = p.rect;
			Vector2 anchor = new Vector2(_anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x,
				_anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y);
			return new Vector2(r.x + r.width * anchor.x, r.y + r.height * anchor.y);
		}
	}
}
