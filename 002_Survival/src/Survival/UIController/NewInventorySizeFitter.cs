using UnityEngine;

namespace Survival.UIController
{
	/// <summary>
	/// Sizes the backpack list to its rows of cells plus an extra height (the buy button's room).
	/// </summary>
	public class NewInventorySizeFitter : MonoBehaviour
	{
		[SerializeField] private RectTransform _content;
		[SerializeField] private float _cellHeight = 100f;
		[SerializeField] private int _columns = 5;

		public void Refresh(float extra)
		{
			var rows = (_content.childCount + _columns - 1) / _columns;
			_content.sizeDelta = new Vector2(_content.sizeDelta.x, rows * _cellHeight + extra);
		}
	}
}
