// Stand-in for DG.Tweening.Sequence (DOTween): a group of tweens. The game only declares a field of this type and never
// builds one, so nothing here creates it.
namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		private Sequence() : base(null, 0f, false, Ease.Linear, null)
		{
		}
	}
}
