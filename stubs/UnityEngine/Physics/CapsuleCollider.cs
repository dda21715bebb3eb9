// Stand-in for UnityEngine.CapsuleCollider (Unity engine): Unity's default capsule (radius 0.5, height 2,
// upright), counted as its bounds.
namespace UnityEngine
{
	public partial class CapsuleCollider : Collider
	{
		private protected override Vector3 LocalSize => new Vector3(1f, 2f, 1f);
	}
}
