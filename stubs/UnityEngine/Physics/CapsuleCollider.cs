// Stand-in for UnityEngine.CapsuleCollider (Unity engine): a capsule by centre, radius, height and axis,
// counted as its bounds.
namespace UnityEngine
{
	public partial class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		/// <summary>0, 1, 2: the X, Y or Z axis the capsule lies along.</summary>
		public int direction { get; set; } = 1;

		private protected override Vector3 LocalCenter => center;

		private protected override Vector3 LocalSize
		{
			get
			{
				float across = radius * 2f;
				float along = Mathf.Max(height, across);
				return new Vector3(direction == 0 ? along : across, direction == 1 ? along : across, direction == 2 ? along : across);
			}
		}
	}
}
