// Stand-in for UnityEngine.Audio.AudioMixer (Unity engine): keeps the exposed parameters set on it.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public partial class AudioMixer : Object
	{
		private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			_parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name, out value);
	}
}
