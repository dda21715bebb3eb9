// Stand-in for UnityEngine.WaitForSeconds (Unity engine): a coroutine waits this many seconds of scaled game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}
}
