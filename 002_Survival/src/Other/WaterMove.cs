using DG.Tweening;
using UnityEngine;

namespace Other
{
	/// <summary>
	/// The sea surface under a sailing boat: Move shifts it by the given offset over the given
	/// seconds, Stop halts it where it is.
	/// </summary>
	public class WaterMove : MonoBehaviour
	{
		public void Move(Vector3 offset, float seconds)
		{
			transform.DOKill();
			transform.DOMove(transform.position + offset, seconds).SetEase(Ease.Linear);
		}

		public void Stop()
		{
			transform.DOKill();
		}
	}
}
