// Stand-in for UnityEngine.Time (Unity engine): the player loop's clock, advanced by Engine.Frame
// (simulated time, so runs are repeatable).
namespace UnityEngine
{
	public static class Time
	{
		private static float _timeScale = 1f;

		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float unscaledTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float realtimeSinceStartup => unscaledTime;

		public static float fixedTime { get; internal set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get => _timeScale;
			set => _timeScale = value < 0f ? 0f : value;
		}

		internal static void Clear()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
			frameCount = 0;
			_timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
