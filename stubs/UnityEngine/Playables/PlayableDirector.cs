// Stand-in for UnityEngine.Playables.PlayableDirector (Unity engine): the timeline player component; the project
// only declares a field of it.
namespace UnityEngine.Playables
{
	public partial class PlayableDirector : Behaviour
	{
	}
}
