// Stand-in for DG.Tweening.Tweener (DOTween): a tween that moves a value from its start to an end value.
using System;

namespace DG.Tweening
{
	public class Tweener : Tween
	{
		/// <summary>
		/// startup runs on the tween's first update: it reads the start value and returns what sets the value for an
		/// eased progress from 0 to 1.
		/// </summary>
		internal Tweener(object target, float duration, Ease ease, Func<Action<float>> startup)
			: base(target, duration, false, ease, startup)
		{
		}
	}
}
