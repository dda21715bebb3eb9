// Stand-in for UnityEngine.Canvas (Unity UI module): the root of a UI hierarchy; found with FindObjectOfType and used as a parent.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed partial class Canvas : Behaviour
	{
	}
}
