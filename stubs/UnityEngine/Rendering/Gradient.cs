// Stand-in for UnityEngine.Gradient (Unity engine): colour and alpha keys blended linearly; a new one is plain white.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial class Gradient
	{
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

		public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public Color Evaluate(float time)
		{
			Color color = Color.white;
			GradientColorKey[] c = colorKeys;
			for (int i = 0; i < c.Length; i++)
			{
				if (i == 0 && time <= c[0].time || i == c.Length - 1)
				{
					color = c[i].color;
					break;
				}
				if (time <= c[i + 1].time)
				{
					color = Color.Lerp(c[i].color, c[i + 1].color, Mathf.InverseLerp(c[i].time, c[i + 1].time, time));
					break;
				}
			}
			color.a = 1f;
			GradientAlphaKey[] a = alphaKeys;
			for (int i = 0; i < a.Length; i++)
			{
				if (i == 0 && time <= a[0].time || i == a.Length - 1)
				{
					color.a = a[i].alpha;
					break;
				}
				if (time <= a[i + 1].time)
				{
					color.a = Mathf.Lerp(a[i].alpha, a[i + 1].alpha, Mathf.InverseLerp(a[i].time, a[i + 1].time, time));
					break;
				}
			}
			return color;
		}
	}
}
