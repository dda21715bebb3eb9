using System;

namespace Acme.Market
{
	/// <summary>
	/// A store offer: its uid (the store product id) and what it gives.
	/// </summary>
	[Serializable]
	public class Goods
	{
		[Serializable]
		public class Product
		{
			public string Uid;
		}

		[Serializable]
		public class Valuable
		{
			public Product Product;
			public int Amount;
		}

		public string Uid;
		public Valuable[] Reward = new Valuable[0];
	}
}
