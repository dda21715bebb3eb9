// Stand-in for UnityEngine.BoxCollider (Unity engine): a box by local centre and size.
namespace UnityEngine
{
	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		private protected override Vector3 LocalCenter => center;

		private protected override Vector3 LocalSize => size;
	}
}
