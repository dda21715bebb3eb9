// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine): runtime listeners taking one argument, called in order by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public partial class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			_calls.Add(call);
		}

		public void RemoveAllListeners()
		{
			_calls.Clear();
		}

		// Listeners added or removed by a listener take effect from the next Invoke, as in Unity.
		public void Invoke(T0 arg0)
		{
			foreach (var call in _calls.ToArray())
			{
				call(arg0);
			}
		}
	}
}
