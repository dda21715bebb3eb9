// Engine stand-in internals (not in Unity): the one HttpClient behind WWW and UnityWebRequest; an answer is
// its body and, for a failed request, Unity's error text ("404 Not Found", or the connection failure).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class Http
	{
		private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		internal static async Task<(byte[] body, string error, long code)> SendWithCode(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await Client.SendAsync(request).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					string error = response.IsSuccessStatusCode ? null : $"{(int)response.StatusCode} {response.ReasonPhrase}";
					return (body, error, (long)response.StatusCode);
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
			{
				return (Array.Empty<byte>(), e.InnerException?.Message ?? e.Message, 0L);
			}
		}

		internal static async Task<(byte[] body, string error)> Send(HttpRequestMessage request)
		{
			(byte[] body, string error, long _) = await SendWithCode(request).ConfigureAwait(false);
			return (body, error);
		}
	}
}
