// Stand-in for DG.Tweening.TweenExtensions (DOTween): controls on a single tween.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>Stops the tween where it is. A null or dead tween is ignored.</summary>
		public static void Kill(this Tween t)
		{
			t?.Kill(false);
		}
	}
}
