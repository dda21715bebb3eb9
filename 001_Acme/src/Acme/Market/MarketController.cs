using System;
using System.Collections.Generic;
using Billing;
using RalsaVel.Modules.CheckingPurchase;
using UnityEngine;

namespace Acme.Market
{
	/// <summary>
	/// In-app purchases of goods: the store takes the payment, then the purchase-check server
	/// confirms the purchase token. Only a confirmed purchase completes; the goods' uid is the store
	/// product id.
	/// </summary>
	public class MarketController
	{
		private readonly CheckPurchase _checkPurchase;
		private readonly Dictionary<string, KeyValuePair<Goods, Action<Goods>>> _awaitingCheck = new Dictionary<string, KeyValuePair<Goods, Action<Goods>>>();

		public MarketController(CheckPurchase checkPurchase)
		{
			_checkPurchase = checkPurchase;
			_checkPurchase.OnSuccessPurchace += OnPurchaseConfirmed;
			_checkPurchase.OnFailedPurchace += OnPurchaseRefused;
			_checkPurchase.OnRequestError += OnPurchaseRefused;
		}

		/// <summary>
		/// The store's localized price.
		/// </summary>
		public string Price(Goods goods)
		{
			return BillingStore.GetPrice(goods.Uid);
		}

		public void Buy(Goods goods, Action<Goods> onComplete)
		{
			BillingStore.Purchase(goods.Uid, answer =>
			{
				if (!answer.Paid)
				{
					Debug.Log("[Market] " + goods.Uid + " not bought: " + answer.Error);
					return;
				}

				_awaitingCheck[answer.Token] = new KeyValuePair<Goods, Action<Goods>>(goods, onComplete);
				_checkPurchase.Check(answer.ProductId, answer.Token);
			});
		}

		private void OnPurchaseConfirmed(string productId, string token, string log)
		{
			if (!_awaitingCheck.TryGetValue(token, out var purchase))
			{
				return;
			}

			_awaitingCheck.Remove(token);
			// The confirmed purchase is archived on the server so its token is not used twice.
			_checkPurchase.ArhivePurchase(productId, token);
			purchase.Value?.Invoke(purchase.Key);
		}

		private void OnPurchaseRefused(string productId, string token, string log)
		{
			if (_awaitingCheck.Remove(token))
			{
				Debug.Log("[Market] " + productId + " refused by the purchase check: " + log);
			}
		}
	}
}
