// Stand-in for UnityEngine.AsyncOperation (Unity engine): a background job (scene load, web request) that a
// coroutine can wait for; completed runs when it is done.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private static readonly List<AsyncOperation> _watched = new List<AsyncOperation>();
		private Action<AsyncOperation> _completed;
		private bool _isDone;

		public virtual bool isDone => _isDone;

		public float progress => isDone ? 1f : 0f;

		public int priority { get; set; }

		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (isDone)
					value(this);
				else
					_completed += value;
			}
			remove => _completed -= value;
		}

		/// <summary>For an operation done elsewhere (a web request): the player loop raises completed when it is done.</summary>
		internal void WatchUntilDone() => _watched.Add(this);

		internal static void PollWatched()
		{
			foreach (AsyncOperation operation in _watched.ToArray())
				if (operation.isDone)
				{
					_watched.Remove(operation);
					operation.Complete();
				}
		}

		internal static void ClearWatched() => _watched.Clear();

		internal void Complete()
		{
			_isDone = true;
			Action<AsyncOperation> handlers = _completed;
			_completed = null;
			handlers?.Invoke(this);
		}
	}
}
