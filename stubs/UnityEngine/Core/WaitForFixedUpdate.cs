// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine): a coroutine resumes after the next fixed step.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
