// Stand-in for UnityEngine.Animation (Unity engine, legacy animation): a state per clip name, made on first use
// with length 0 (clips are placeholders), so a played clip ends at once.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!_states.TryGetValue(name, out AnimationState state))
				{
					state = new AnimationState(name);
					_states[name] = state;
				}
				return state;
			}
		}

		public bool Play(string animation)
		{
			return this[animation] != null;
		}
	}
}
