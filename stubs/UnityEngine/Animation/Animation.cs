// Stand-in for UnityEngine.Animation (Unity engine, legacy animation): every clip is a placeholder lasting a
// quarter of a second; nothing is played.
namespace UnityEngine
{
	public partial class Animation : Behaviour
	{
		private readonly AnimationState _placeholder = new AnimationState();

		/// <summary>The state of the clip with the given name (all placeholders alike).</summary>
		public AnimationState this[string name] => _placeholder;

		public bool Play(string animation)
		{
			return true;
		}
	}
}
