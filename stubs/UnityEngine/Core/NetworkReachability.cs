// Stand-in for UnityEngine.NetworkReachability (Unity engine): whether the device can reach the internet.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}
}
