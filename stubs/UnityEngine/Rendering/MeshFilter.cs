// Stand-in for UnityEngine.MeshFilter (Unity engine): holds the mesh a renderer would draw.
namespace UnityEngine
{
	public sealed partial class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}
}
