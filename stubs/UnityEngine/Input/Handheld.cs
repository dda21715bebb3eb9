// Stand-in for UnityEngine.Handheld (Unity engine): a device with no motor; a vibration is written to the log.
namespace UnityEngine
{
	public partial class Handheld
	{
		public static void Vibrate()
		{
			Debug.Log("[Handheld] Vibrate");
		}
	}
}
