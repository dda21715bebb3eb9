// Engine stand-in internals (not in Unity): the one HttpClient behind WWW; an answer is
// its body and, for a failed request, Unity's error text ("404 Not Found", or the connection failure).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class Http
	{
		private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		internal static async Task<(byte[] body, string error)> Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await Client.SendAsync(request).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					string error = response.IsSuccessStatusCode ? null : $"{(int)response.StatusCode} {response.ReasonPhrase}";
					return (body, error);
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
			{
				return (Array.Empty<byte>(), e.InnerException?.Message ?? e.Message);
			}
		}
	}
}
