// Stand-in for the purchase-check server of RalsaVel.Modules.CheckingPurchase.CheckPurchase
// (check-in-app / archive-in-app): it refuses every request, answering the status of a wrong token.
using System.Text;

namespace Servers
{
	public sealed class PurchaseCheckServer : LocalHttpServer
	{
		/// <summary>The status the real server gives a token it does not accept.</summary>
		public const string RefusedStatus = "406";

		public PurchaseCheckServer(int port = 0) : base(port)
		{
		}

		/// <summary>How many requests were refused.</summary>
		public int Refused { get; private set; }

		protected override (int status, string contentType, byte[] body) Answer(string path, string query)
		{
			Refused++;
			return (200, "application/json", Encoding.UTF8.GetBytes("{\"status\":\"" + RefusedStatus + "\"}"));
		}
	}
}
