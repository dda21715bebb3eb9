// Stand-in for UnityEngine.Timeline.TimelineAsset (Unity Timeline package): a timeline asset; the project only
// declares a field of it.
namespace UnityEngine.Timeline
{
	public partial class TimelineAsset : ScriptableObject
	{
	}
}
