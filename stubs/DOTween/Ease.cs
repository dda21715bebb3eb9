// Stand-in for DG.Tweening.Ease (DOTween): the easing curves the game picks, and the library's default.
namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		InSine,
		OutQuad
	}
}
