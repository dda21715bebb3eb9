// Stand-in for UnityEngine.Mesh (Unity engine): a mesh asset known by name; no geometry.
namespace UnityEngine
{
	public sealed partial class Mesh : Object
	{
	}
}
