// Stand-in for DG.Tweening.DOVirtual (DOTween): tweens with no target, here the delayed call.
namespace DG.Tweening
{
	public static class DOVirtual
	{
		/// <summary>Runs callback after delay seconds on unscaled time, so a paused time scale does not stop it.</summary>
		public static Tween DelayedCall(float delay, TweenCallback callback)
		{
			return new Tween(null, delay, true, Ease.Linear, null) { OnCompleteCallback = callback };
		}
	}
}
