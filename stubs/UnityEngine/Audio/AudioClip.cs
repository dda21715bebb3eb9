// Stand-in for UnityEngine.AudioClip (Unity engine): a sound asset known by name; no samples.
namespace UnityEngine
{
	public sealed partial class AudioClip : Object
	{
	}
}
