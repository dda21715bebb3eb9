using System.Collections.Generic;
using Markers.Models;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Markers
{
	/// <summary>
	/// The markers on the HUD: one icon per marker on show, with the marker's sprite (or the one it
	/// was changed to) and colour, placed each frame at the marker's point on the screen (hidden while
	/// the marker hides or is behind the camera); a tap on an icon runs its marker's OnClick.
	/// </summary>
	public class UIHudMarkerView : MonoBehaviour
	{
		[SerializeField] private Image _prefab;

		private readonly List<Image> _icons = new List<Image>();
		private IReadOnlyList<Marker> _markers;

		public void Show(IReadOnlyList<Marker> markers)
		{
			_markers = markers;
			gameObject.SetActive(true);
		}

		private void LateUpdate()
		{
			var markers = _markers;
			while (_icons.Count < markers.Count)
			{
				var index = _icons.Count;
				var icon = Instantiate(_prefab, transform, false);
				icon.GetComponent<Button>().onClick.AddListener(() => _markers[index].OnClick());
				_icons.Add(icon);
			}
			for (var i = 0; i < _icons.Count; i++)
			{
				var point = i < markers.Count ? Camera.main.WorldToScreenPoint(markers[i].Position) : Vector3.zero;
				var shown = i < markers.Count && !markers[i].Hide && point.z > 0f;
				_icons[i].gameObject.SetActive(shown);
				if (!shown)
					continue;
				_icons[i].transform.position = point;
				_icons[i].SetSprite(string.IsNullOrEmpty(markers[i].NewRomb) ? markers[i].Icon : markers[i].NewRomb);
				_icons[i].color = markers[i].Color;
			}
		}
	}
}
