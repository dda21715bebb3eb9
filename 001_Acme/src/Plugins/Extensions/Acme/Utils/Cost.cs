/*
 * Maps seconds to a cost on a continuous piecewise-linear curve; GetInt rounds it.
 */
using UnityEngine;

namespace Plugins.Extensions.Acme.Utils
{
	public static class Cost
	{
		public static float Get(float seconds)
		{
			if (seconds <= 0)
				return 0;
			
			if (seconds <= 60)
				return 1;
			
			// At 3600 seconds this yields 20, matching the next segment's start.
			if (seconds <= 3600)
				return 0.0053672316f * (seconds - 60) + 1;
				
			if (seconds <= 86400)
				return 0.0028985508f * (seconds - 3600) + 20;

			return 0.0014274692f * (seconds - 86400) + 260;
		}

		public static int GetInt(float seconds) => Mathf.RoundToInt(Get(seconds));
	}
}
