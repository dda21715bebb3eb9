// Stand-in for UnityEngine.AndroidJavaObject (Unity engine), the static call the in-house ad SDK makes
// (AdSDKController.showAppwall). As with the other members, no such Java member exists on this platform.
namespace UnityEngine
{
	public partial class AndroidJavaObject
	{
		public void CallStatic(string methodName, params object[] args)
		{
			Member(methodName, true);
		}
	}
}
