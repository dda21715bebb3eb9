// Stand-in for UnityEngine.WaitForSecondsRealtime (Unity engine): a coroutine waits this many seconds of
// unscaled time.
namespace UnityEngine
{
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float _until = -1f;

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
		}

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (_until < 0f)
					_until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < _until)
					return true;
				_until = -1f;
				return false;
			}
		}
	}
}
