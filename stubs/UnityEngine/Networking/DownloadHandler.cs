// Stand-in for UnityEngine.Networking.DownloadHandler (Unity engine): the body of a UnityWebRequest's answer.
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal Task<(byte[] body, string error, long code)> Source;

		public byte[] data => Source != null && Source.IsCompleted ? Source.Result.body : null;

		public string text => data != null ? Encoding.UTF8.GetString(data) : null;

		public bool isDone => Source != null && Source.IsCompleted;
	}
}
