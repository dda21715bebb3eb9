// Stand-in for UnityEngine.Input (Unity engine): no key is pressed unless the host or a test releases one with
// ReleaseKey (not in Unity), which GetKeyUp then reports for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly Dictionary<KeyCode, int> _releasedInFrame = new Dictionary<KeyCode, int>();

		public static bool GetKeyUp(KeyCode key)
		{
			if (!_releasedInFrame.TryGetValue(key, out int frame))
			{
				return false;
			}
			if (frame < Time.frameCount)
			{
				_releasedInFrame.Remove(key);
			}
			return frame == Time.frameCount;
		}

		/// <summary>Host-facing: the key is let go in the next frame Engine.Frame runs.</summary>
		public static void ReleaseKey(KeyCode key) => _releasedInFrame[key] = Time.frameCount + 1;

		/// <summary>Engine.Reset: no key stays released into the next run's frames.</summary>
		internal static void Clear() => _releasedInFrame.Clear();
	}
}
