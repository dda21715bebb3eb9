// Stand-in for DG.Tweening.DOTween (DOTween): the tween runner. Live tweens are advanced each frame by a hidden
// DontDestroyOnLoad object ("[DOTween]") that is created with the first tween and again if it was destroyed (an engine
// reset), in which case the tweens of the old world are dropped.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		private static readonly List<Tween> Tweens = new List<Tween>();
		private static Runner _runner;

		/// <summary>Moves a float from what getter reads when the tween starts to endValue. The tween has no target.</summary>
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new Tweener(null, duration, Ease.OutQuad, () =>
			{
				var from = getter();
				return e => setter(from + (endValue - from) * e);
			});
		}

		/// <summary>Kills every tween whose target is targetOrId; complete first sets their end values and runs OnComplete.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			var count = 0;
			if (targetOrId == null)
			{
				return count;
			}
			foreach (var tween in Of(targetOrId))
			{
				tween.Kill(complete);
				count++;
			}
			return count;
		}

		internal static void Add(Tween tween)
		{
			if (_runner == null)
			{
				Tweens.Clear();
				var host = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(host);
				_runner = host.AddComponent<Runner>();
			}
			Tweens.Add(tween);
		}

		/// <summary>The live tweens of the target, as a copy that callbacks may change the list under.</summary>
		internal static List<Tween> Of(object target)
		{
			if (_runner == null)
			{
				Tweens.Clear();
			}
			return Tweens.FindAll(tween => tween.Active && Equals(tween.Target, target));
		}

		private sealed class Runner : MonoBehaviour
		{
			private void Update()
			{
				// Tweens created while these run start on the next frame.
				foreach (var tween in Tweens.ToArray())
				{
					try
					{
						tween.Update(tween.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
					}
					catch (Exception e)
					{
						tween.Fail();
						Debug.LogError("[DOTween] a tween failed and was killed: " + e);
					}
				}
				Tweens.RemoveAll(tween => !tween.Active);
			}
		}
	}
}
