// Stand-in for DG.Tweening.Core.DOGetter<T> (DOTween): reads the value a generic tween moves.
namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
}
