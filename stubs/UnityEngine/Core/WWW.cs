// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP GET (or POST) through HttpClient; a coroutine
// yielding it waits until the answer is in; text, bytes and error as Unity gives them.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW : CustomYieldInstruction
	{
		private readonly Task<(byte[] body, string error)> _request;

		public WWW(string url)
		{
			this.url = url;
			_request = Http.Send(new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData ?? Array.Empty<byte>()) };
			_request = Http.Send(request);
		}

		public string url { get; }

		public bool isDone => _request.IsCompleted;

		public float progress => isDone ? 1f : 0f;

		public override bool keepWaiting => !isDone;

		public byte[] bytes => isDone ? _request.Result.body : Array.Empty<byte>();

		public string text => System.Text.Encoding.UTF8.GetString(bytes);

		public string error => isDone ? _request.Result.error : null;
	}
}
