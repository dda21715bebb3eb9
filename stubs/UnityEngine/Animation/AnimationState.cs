// Stand-in for UnityEngine.AnimationState (Unity engine): one clip of an Animation; placeholder clips last 0 s.
namespace UnityEngine
{
	public partial class AnimationState
	{
		internal AnimationState()
		{
		}

		public float length => 0f;
	}
}
