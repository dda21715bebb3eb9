// Stand-in for the cross-promo server of Plugins.Extensions.CrossPromoModule: serves the files of a local
// folder (manifest.json) under /crosspromo/; a picture (*.png) with no file there is a blank 1x1 PNG (art is never a file).
using System;
using System.IO;

namespace Servers
{
	public sealed class CrossPromoServer : LocalHttpServer
	{
		private const string Root = "/crosspromo/";

		private static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

		private readonly string _folder;

		public CrossPromoServer(string folder, int port) : base(port)
		{
			_folder = Path.GetFullPath(folder);
		}

		/// <summary>The folder address the game's setting points at.</summary>
		public string FolderUrl => BaseUrl + Root.TrimStart('/');

		protected override (int status, string contentType, byte[] body) Answer(string path)
		{
			if (!path.StartsWith(Root, StringComparison.Ordinal))
			{
				return (404, "text/plain", new byte[0]);
			}

			var name = path.Substring(Root.Length);
			var file = Path.GetFullPath(Path.Combine(_folder, name));
			if (file.StartsWith(_folder, StringComparison.Ordinal) && File.Exists(file))
			{
				return (200, name.EndsWith(".json") ? "application/json" : "application/octet-stream", File.ReadAllBytes(file));
			}

			if (name.EndsWith(".png", StringComparison.Ordinal) && name.IndexOf('/') < 0)
			{
				return (200, "image/png", BlankPng);
			}

			return (404, "text/plain", new byte[0]);
		}
	}
}
