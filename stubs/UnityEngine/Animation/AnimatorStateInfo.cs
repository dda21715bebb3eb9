// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine): the state an Animator is in and how far through it.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(int shortNameHash, float normalizedTime)
		{
			this.shortNameHash = shortNameHash;
			this.normalizedTime = normalizedTime;
		}

		public int shortNameHash { get; }

		public float normalizedTime { get; }
	}
}
