using UnityEngine;

namespace Survival.UIController
{
	/// <summary>
	/// Scrolls a list so that one of its children is in view: the content moves up by the child's
	/// offset from the first child.
	/// </summary>
	public class ScrollToObject : MonoBehaviour
	{
		[SerializeField] private RectTransform _content;

		public void MoveToObject(int index)
		{
			if (index < 0 || index >= _content.childCount)
				return;
			var first = _content.GetChild(0).localPosition;
			var target = _content.GetChild(index).localPosition;
			_content.anchoredPosition = new Vector2(_content.anchoredPosition.x, first.y - target.y);
		}
	}
}
