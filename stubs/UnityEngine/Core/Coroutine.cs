// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine of a MonoBehaviour, stepped by the
// player loop; yielding it waits until it ends.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Root;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal string MethodName;
		internal object Waiting;
		internal float WaitUntilTime;
		internal int LastStep;
		internal bool Finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator root)
		{
			Owner = owner;
			Root = root;
			Stack.Push(root);
		}
	}
}
