// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation (Unity engine): the operation of a sent
// UnityWebRequest; done when the answer is in.
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
			WatchUntilDone();
		}

		public UnityWebRequest webRequest { get; }

		public override bool isDone => webRequest.isDone;
	}
}
