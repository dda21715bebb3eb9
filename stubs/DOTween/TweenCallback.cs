// Stand-in for DG.Tweening.TweenCallback (DOTween): the callback of a tween event.
namespace DG.Tweening
{
	public delegate void TweenCallback();
}
