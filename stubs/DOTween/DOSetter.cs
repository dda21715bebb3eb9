// Stand-in for DG.Tweening.Core.DOSetter<T> (DOTween): writes the value a generic tween moves.
namespace DG.Tweening.Core
{
	public delegate void DOSetter<in T>(T pNewValue);
}
