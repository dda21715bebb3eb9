// Stand-in for UnityEngine.Animator (Unity engine): keeps its bool and trigger parameters, speed and the state last played;
// nothing plays and no state changes by itself.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
		private AnimatorStateInfo _state;

		public float speed { get; set; } = 1f;

		/// <summary>Unity's name hash: the CRC-32 of the name.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return (int)~crc;
		}

		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

		public void SetBool(int id, bool value) => _bools[id] = value;

		public bool GetBool(string name) => GetBool(StringToHash(name));

		public bool GetBool(int id) => _bools.TryGetValue(id, out bool value) && value;

		/// <summary>Sets the trigger (read back by GetBool); with no state machine running to consume it, it stays set.</summary>
		public void SetTrigger(string name) => _bools[StringToHash(name)] = true;

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			_state = new AnimatorStateInfo(stateNameHash, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => _state;
	}
}
