// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): a list of runtime listeners called in order by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public partial class UnityEvent
	{
		private readonly List<UnityAction> _calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_calls.Add(call);
		}

		public void RemoveAllListeners()
		{
			_calls.Clear();
		}

		// Listeners added or removed by a listener take effect from the next Invoke, as in Unity.
		public void Invoke()
		{
			foreach (var call in _calls.ToArray())
			{
				call();
			}
		}
	}
}
