// Stand-in for the billing service's purchase result (Google Play Billing): the product, and either the
// purchase token of a paid purchase or the reason it was not paid.
namespace Billing
{
	public sealed class PurchaseAnswer
	{
		public PurchaseAnswer(string productId, string token, string error)
		{
			ProductId = productId;
			Token = token;
			Error = error;
		}

		public string ProductId { get; }
		public string Token { get; }
		public string Error { get; }
		public bool Paid => Token != null;
	}
}
