// Stand-in for UnityEngine.UI.Slider (Unity UI): a value kept within minValue..maxValue; a change fires onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public partial class Slider : MonoBehaviour
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float _value;

		public float minValue { get; set; }

		public float maxValue { get; set; } = 1f;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float value
		{
			get => _value;
			set
			{
				var clamped = Mathf.Clamp(value, minValue, maxValue);
				if (_value == clamped)
				{
					return;
				}
				_value = clamped;
				onValueChanged.Invoke(clamped);
			}
		}
	}
}
