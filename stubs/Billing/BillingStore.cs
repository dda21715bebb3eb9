// Stand-in for the app store's billing service (Google Play Billing) behind Acme.Market.MarketController:
// a sandbox store that takes no money. Every purchase is answered unpaid; only a test's own call to
// ApproveNextPurchase makes the next one answer paid, with a purchase token. Prices come from the store
// catalog (StoreCatalog.json: product id -> localized price) in the engine's Assets folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Billing
{
	public static class BillingStore
	{
		private static int _approved;

		/// <summary>How many purchases were asked for, as the sandbox's order history shows.</summary>
		public static int Orders { get; private set; }

		/// <summary>Tests only: the next purchase is answered paid.</summary>
		public static void ApproveNextPurchase()
		{
			_approved++;
		}

		/// <summary>The localized price of a product in the catalog, null for an unknown product.</summary>
		public static string GetPrice(string productId)
		{
			var file = Path.Combine(Engine.AssetsFolder, "StoreCatalog.json");
			var catalog = File.Exists(file)
				? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))
				: new Dictionary<string, string>();
			return catalog.TryGetValue(productId, out var price) ? price : null;
		}

		/// <summary>Answers the purchase of a product: unpaid, unless a test approved it.</summary>
		public static void Purchase(string productId, Action<PurchaseAnswer> onAnswer)
		{
			Orders++;
			if (GetPrice(productId) == null)
			{
				onAnswer(new PurchaseAnswer(productId, null, "unknown product"));
				return;
			}

			if (_approved > 0)
			{
				_approved--;
				onAnswer(new PurchaseAnswer(productId, Guid.NewGuid().ToString("N"), null));
				return;
			}

			onAnswer(new PurchaseAnswer(productId, null, "not paid"));
		}
	}
}
