// Stand-in for a remote web server the game talks to: a small HTTP/1.1 server on 127.0.0.1 (GET only,
// one request a connection) that a subclass answers. It never listens on another address.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Servers
{
	public abstract class LocalHttpServer : IDisposable
	{
		private readonly TcpListener _listener;
		private readonly int _port;

		/// <summary>Port 0 takes a free port.</summary>
		protected LocalHttpServer(int port)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			_port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			Task.Run(AcceptLoop);
		}

		public string BaseUrl => "http://127.0.0.1:" + _port + "/";

		/// <summary>The answer to GET path: HTTP status, content type, body.</summary>
		protected abstract (int status, string contentType, byte[] body) Answer(string path);

		private async Task AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await _listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}

				_ = Task.Run(() => Serve(client));
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream())
			{
				var reader = new StreamReader(stream, Encoding.ASCII);
				var requestLine = reader.ReadLine() ?? string.Empty;
				// The headers are read past; no answer depends on them.
				while (!string.IsNullOrEmpty(reader.ReadLine()))
				{
				}

				var parts = requestLine.Split(' ');
				var target = parts.Length > 1 ? parts[1] : "/";
				var queryAt = target.IndexOf('?');
				var path = Uri.UnescapeDataString(queryAt < 0 ? target : target.Substring(0, queryAt));

				var (status, contentType, body) = parts[0] == "GET"
					? Answer(path)
					: (405, "text/plain", Encoding.ASCII.GetBytes("GET only"));

				var head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : "Error") + "\r\n" +
				           "Content-Type: " + contentType + "\r\n" +
				           "Content-Length: " + body.Length + "\r\n" +
				           "Connection: close\r\n\r\n";
				var headBytes = Encoding.ASCII.GetBytes(head);
				stream.Write(headBytes, 0, headBytes.Length);
				stream.Write(body, 0, body.Length);
			}
		}

		public void Dispose()
		{
			_listener.Stop();
		}
	}
}
