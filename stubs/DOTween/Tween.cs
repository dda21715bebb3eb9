// Stand-in for DG.Tweening.Tween (DOTween): a running tween advanced by the player loop (see DOTween.cs). It takes its
// start value on its first update, applies the eased progress each frame, reaches its end value, then runs OnComplete.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		private readonly Func<Action<float>> _startup;
		private Action<float> _apply;
		private bool _started;
		private float _elapsed;

		internal Tween(object target, float duration, bool unscaledTime, Ease ease, Func<Action<float>> startup)
		{
			Target = target;
			Duration = duration;
			UnscaledTime = unscaledTime;
			Ease = ease;
			_startup = startup;
			DOTween.Add(this);
		}

		internal object Target { get; }
		internal float Duration { get; }
		internal bool UnscaledTime { get; }
		internal Ease Ease { get; set; }
		internal TweenCallback OnCompleteCallback { get; set; }
		internal bool Playing { get; set; } = true;

		/// <summary>False once the tween completed or was killed.</summary>
		internal bool Active { get; private set; } = true;

		internal void Update(float deltaTime)
		{
			if (!Active || !Playing)
			{
				return;
			}
			if (Target is UnityEngine.Object unityObject && unityObject == null)
			{
				// The target was destroyed: the tween dies quietly.
				Active = false;
				return;
			}
			_elapsed += deltaTime;
			Start();
			if (_elapsed >= Duration)
			{
				Complete();
				return;
			}
			_apply?.Invoke(Evaluate(_elapsed / Duration));
		}

		internal void Kill(bool complete)
		{
			if (!Active)
			{
				return;
			}
			if (complete)
			{
				Complete();
			}
			Active = false;
		}

		/// <summary>An error inside a tween kills it.</summary>
		internal void Fail()
		{
			Active = false;
		}

		private void Start()
		{
			if (_started)
			{
				return;
			}
			_started = true;
			_apply = _startup?.Invoke();
		}

		private void Complete()
		{
			Start();
			_apply?.Invoke(1f);
			Active = false;
			OnCompleteCallback?.Invoke();
		}

		private float Evaluate(float t)
		{
			switch (Ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - Mathf.Cos(t * Mathf.PI / 2f);
				default:
					return t * (2f - t);
			}
		}
	}
}
