using System.Collections.Generic;
using DefaultNamespace.Markers;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Markers
{
	/// <summary>
	/// The markers on the HUD: one icon per marker on show, with the marker's sprite (or the one it
	/// was changed to) and colour, refreshed each frame.
	/// </summary>
	public class UIHudMarkerView : MonoBehaviour
	{
		[SerializeField] private Image _prefab;

		[Inject] private HudMarkerManager _markers;

		private readonly List<Image> _icons = new List<Image>();

		private void LateUpdate()
		{
			var markers = _markers.Markers;
			while (_icons.Count < markers.Count)
				_icons.Add(Instantiate(_prefab, transform, false));
			for (var i = 0; i < _icons.Count; i++)
			{
				var shown = i < markers.Count;
				_icons[i].gameObject.SetActive(shown);
				if (!shown)
					continue;
				_icons[i].SetSprite(string.IsNullOrEmpty(markers[i].NewRomb) ? markers[i].Icon : markers[i].NewRomb);
				_icons[i].color = markers[i].Color;
			}
		}
	}
}
