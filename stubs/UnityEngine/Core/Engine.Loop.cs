// Engine stand-in internals (not in Unity): the player loop's phases - Start, Update-style messages,
// coroutines and their yield instructions, Invoke, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		private sealed class Invocation
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Time;
			public bool Cancelled;
		}

		private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		private static readonly List<Behaviour> _startQueue = new List<Behaviour>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<Invocation> _invokes = new List<Invocation>();
		private static readonly List<Object> _destroyQueue = new List<Object>();
		private static readonly List<(Object target, float time)> _timedDestroys = new List<(Object, float)>();
		private static readonly Dictionary<(Type, string), bool> _hasMessage = new Dictionary<(Type, string), bool>();

		private static void RunStarts()
		{
			Behaviour[] queue = _startQueue.ToArray();
			_startQueue.Clear();
			foreach (Behaviour b in queue)
			{
				b._startQueued = false;
				if (b._destroyed || b._started || !b._onEnabled)
					continue;
				b._started = true;
				Message(b, "Start", null, false);
			}
		}

		/// <summary>Calls a per-frame message on every started, enabled behaviour in creation order.</summary>
		private static void Broadcast(string message)
		{
			_behaviours.RemoveAll(b => b._destroyed);
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (b._destroyed || !b._onEnabled || !b._started)
					continue;
				Type type = b.GetType();
				if (!_hasMessage.TryGetValue((type, message), out bool has))
					_hasMessage[(type, message)] = has = HasMethod(type, message);
				if (has)
					Message(b, message, null, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			_coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in _coroutines.ToArray())
				if (c.Owner == (object)owner && !c.Finished && match(c))
					c.Finished = true;
		}

		/// <summary>Runs a coroutine until its next yield and records what it waits for.</summary>
		private static void Step(Coroutine c)
		{
			c.LastStep = Time.frameCount;
			c.Waiting = null;
			while (!c.Finished)
			{
				IEnumerator top = c.Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.Finished = true;
					return;
				}
				if (c.Finished)
					return;
				if (!moved)
				{
					c.Stack.Pop();
					if (c.Stack.Count == 0)
						c.Finished = true;
					continue;
				}
				object yielded = top.Current;
				switch (yielded)
				{
					case WaitForSeconds wait:
						c.Waiting = wait;
						c.WaitUntilTime = Time.time + wait.Seconds;
						return;
					case IEnumerator nested:
						c.Stack.Push(nested);
						continue;
					default:
						c.Waiting = yielded;
						return;
				}
			}
		}

		private static void StepCoroutines(bool endOfFrame, bool fixedStep)
		{
			_coroutines.RemoveAll(c => c.Finished);
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c.Finished)
					continue;
				if (c.Owner._destroyed)
				{
					c.Finished = true;
					continue;
				}
				if (endOfFrame != c.Waiting is WaitForEndOfFrame || fixedStep != c.Waiting is WaitForFixedUpdate)
					continue;
				if (!endOfFrame && c.LastStep == Time.frameCount)
					continue;
				bool ready = c.Waiting switch
				{
					WaitForSeconds _ => Time.time >= c.WaitUntilTime,
					Coroutine other => other.Finished,
					_ => true
				};
				if (ready)
					Step(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			if (owner._destroyed)
				return;
			_invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + Math.Max(0f, delay) });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			foreach (Invocation i in _invokes)
				if (i.Owner == (object)owner && (method == null || i.Method == method))
					i.Cancelled = true;
			_invokes.RemoveAll(i => i.Cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
			=> _invokes.Exists(i => !i.Cancelled && i.Owner == (object)owner && (method == null || i.Method == method));

		private static void RunInvokes()
		{
			foreach (Invocation i in _invokes.ToArray())
			{
				if (i.Cancelled || Time.time < i.Time)
					continue;
				if (i.Owner._destroyed)
				{
					i.Cancelled = true;
					continue;
				}
				i.Cancelled = true;
				// When the owner has no method of that name, Invoke does nothing here and logs
				// nothing, unlike Unity, which logs an error that the method couldn't be called.
				Message(i.Owner, i.Method, null, false);
			}
			_invokes.RemoveAll(i => i.Cancelled);
		}

		private static void RunDestroys()
		{
			for (int n = _timedDestroys.Count - 1; n >= 0; n--)
				if (Time.time >= _timedDestroys[n].time)
				{
					QueueDestroy(_timedDestroys[n].target, 0f);
					_timedDestroys.RemoveAt(n);
				}
			while (_destroyQueue.Count > 0)
			{
				Object[] queue = _destroyQueue.ToArray();
				_destroyQueue.Clear();
				foreach (Object o in queue)
				{
					o._destroyQueued = false;
					DestroyNow(o);
				}
			}
			ForgetDestroyedGameObjects();
		}
	}
}
