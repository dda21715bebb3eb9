// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine): a real HTTP request through HttpClient;
// SendWebRequest gives an operation a coroutine can yield; the answer is read from downloadHandler.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		public enum Result
		{
			InProgress = 0,
			Success = 1,
			ConnectionError = 2,
			ProtocolError = 3
		}

		private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
		private readonly byte[] _body;
		private Task<(byte[] body, string error, long code)> _request;

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		private UnityWebRequest(string url, string method, byte[] body, string contentType) : this(url, method)
		{
			_body = body;
			if (contentType != null)
				_headers["Content-Type"] = contentType;
		}

		public string url { get; set; }

		public string method { get; set; }

		public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

		public bool isDone => _request != null && _request.IsCompleted;

		public string error => isDone ? _request.Result.error : null;

		public Result result => !isDone ? Result.InProgress
			: _request.Result.error == null ? Result.Success
			: _request.Result.code == 0L ? Result.ConnectionError : Result.ProtocolError;

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

		public static UnityWebRequest Post(string uri, string postData)
			=> new UnityWebRequest(uri, "POST", Encoding.UTF8.GetBytes(postData ?? string.Empty), "application/x-www-form-urlencoded");

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var message = new HttpRequestMessage(new HttpMethod(method), url);
			if (_body != null)
				message.Content = new ByteArrayContent(_body);
			foreach (KeyValuePair<string, string> header in _headers)
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
					message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
			_request = Http.SendWithCode(message);
			downloadHandler.Source = _request;
			return new UnityWebRequestAsyncOperation(this);
		}

		public void Dispose() => downloadHandler.Source = null;
	}
}
