// Stand-in for UnityEngine.CharacterController (Unity engine): the character's upright capsule collider
// (radius 0.5, height 2), counted as its bounds.
namespace UnityEngine
{
	public partial class CharacterController : Collider
	{
		private protected override Vector3 LocalSize => new Vector3(1f, 2f, 1f);
	}
}
