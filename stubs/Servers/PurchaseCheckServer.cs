// Stand-in for the purchase-check server of RalsaVel.Modules.CheckingPurchase.CheckPurchase
// (check-in-app / archive-in-app): it refuses every request, answering the status of a wrong token.
using System.Text;
using System.Threading;

namespace Servers
{
	public sealed class PurchaseCheckServer : LocalHttpServer
	{
		/// <summary>The status the real server gives a token it does not accept.</summary>
		private const string RefusedStatus = "406";

		private int _refused;

		public PurchaseCheckServer(int port) : base(port)
		{
		}

		/// <summary>How many requests were refused.</summary>
		public int Refused => _refused;

		protected override (int status, string contentType, byte[] body) Answer(string path)
		{
			Interlocked.Increment(ref _refused);
			return (200, "application/json", Encoding.UTF8.GetBytes("{\"status\":\"" + RefusedStatus + "\"}"));
		}
	}
}
