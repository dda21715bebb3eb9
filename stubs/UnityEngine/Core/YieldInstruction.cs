// Stand-in for UnityEngine.YieldInstruction (Unity engine): the base of the values a coroutine yields.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
