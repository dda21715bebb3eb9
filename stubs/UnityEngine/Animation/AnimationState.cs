// Stand-in for UnityEngine.AnimationState (Unity engine): one clip of an Animation; placeholder clips last a
// quarter of a second.
namespace UnityEngine
{
	public partial class AnimationState
	{
		internal AnimationState()
		{
		}

		public float length => 0.25f;
	}
}
