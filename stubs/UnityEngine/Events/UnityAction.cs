// Stand-in for UnityEngine.Events.UnityAction (Unity engine): the callback type of UnityEvent listeners.
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);
}
