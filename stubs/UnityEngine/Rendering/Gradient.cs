// Stand-in for UnityEngine.Gradient (Unity engine): a colour by time. A new gradient is plain white, and the
// project never gives one keys, so it stays white.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial class Gradient
	{
		public Color Evaluate(float time) => Color.white;
	}
}
