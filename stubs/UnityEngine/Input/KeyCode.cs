// Stand-in for UnityEngine.KeyCode (Unity engine): the keys the project asks about.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}
}
