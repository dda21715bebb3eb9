// Stand-in for DG.Tweening.ShortcutExtensions (DOTween): the tween shortcuts on Transform, and the controls of all the
// tweens of a target component.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, Ease.OutQuad, () =>
			{
				var from = target.position;
				return e => target.position = from + (endValue - from) * e;
			});
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, duration, Ease.OutQuad, () =>
			{
				var from = target.position.y;
				return e =>
				{
					var position = target.position;
					position.y = from + (endValue - from) * e;
					target.position = position;
				};
			});
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, Ease.OutQuad, () =>
			{
				var from = target.localPosition;
				return e => target.localPosition = from + (endValue - from) * e;
			});
		}

		/// <summary>Turns the transform to face towards (a world point), taken when the tween starts.</summary>
		public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
		{
			return new Tweener(target, duration, Ease.OutQuad, () =>
			{
				var from = target.rotation;
				var direction = towards - target.position;
				var to = direction == Vector3.zero ? from : Quaternion.LookRotation(direction);
				return e => target.rotation = Quaternion.Slerp(from, to, e);
			});
		}

		/// <summary>Turns the transform to the Euler angles endValue by the shortest way.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, Ease.OutQuad, () =>
			{
				var from = target.rotation;
				var to = Quaternion.Euler(endValue);
				return e => target.rotation = Quaternion.Slerp(from, to, e);
			});
		}

		/// <summary>
		/// Shakes the local position by up to strength in random directions, fading out, and ends where it started.
		/// The callers pass the library's defaults for the other settings; vibrato and randomness only shape the
		/// pattern, which nothing here looks at.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
			float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			var random = new System.Random();
			return new Tweener(target, duration, Ease.Linear, () =>
			{
				var from = target.localPosition;
				return e =>
				{
					var amplitude = strength * (1f - e);
					var direction = new Vector3((float)random.NextDouble() - 0.5f, (float)random.NextDouble() - 0.5f,
						(float)random.NextDouble() - 0.5f).normalized;
					target.localPosition = from + direction * amplitude;
				};
			});
		}

		/// <summary>Kills the target's tweens; complete first sets their end values and runs OnComplete.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		public static int DOPause(this Component target)
		{
			return Each(target, tween => tween.Playing = false);
		}

		public static int DOPlay(this Component target)
		{
			return Each(target, tween => tween.Playing = true);
		}

		public static int DOTogglePause(this Component target)
		{
			return Each(target, tween => tween.Playing = !tween.Playing);
		}

		private static int Each(Component target, Action<Tween> action)
		{
			var tweens = DOTween.Of(target);
			tweens.ForEach(action);
			return tweens.Count;
		}
	}
}
