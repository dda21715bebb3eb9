// Stand-in for DG.Tweening.TweenExtensions (DOTween): controls on a single tween.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>Stops the tween; complete first sets its end value and runs OnComplete. A null or dead tween is ignored.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			t?.Kill(complete);
		}
	}
}
