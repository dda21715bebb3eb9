using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Market;
using Advertising.Enums;
using AppodealAds.Unity.Api;
using Billing;
using DefaultNamespace;
using Plugins.Extensions.CrossPromoModule;
using RalsaVel.Modules.CheckingPurchase;
using Servers;
using Survival.Views.UIView;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
	public class AdsTests
	{
		[Fact]
		public void RewardedVideoIsWatchedOnce()
		{
			using (var game = new GameScene())
			{
				var advertise = game.Container.Resolve<AdvertiseShow>();
				game.Frames(2);
				Assert.True(advertise.IsVideoReady());

				var results = new List<Result>();
				advertise.ShowVideo("bank", results.Add);
				game.Frames(2);

				Assert.Equal(new[] { Result.Watched }, results);
			}
		}

		[Fact]
		public void RewardedVideoThatFailsToLoadPaysNothingAndTellsThePlayer()
		{
			Appodeal.TestFailLoading = true;
			try
			{
				using (var game = new GameScene())
				{
					game.Container.BindInstance(Engine.SceneObject<UIAlertAttentionPopup>());
					var advertise = game.Container.Resolve<AdvertiseShow>();
					game.Frames(2);
					Assert.False(advertise.IsVideoReady());

					var results = new List<Result>();
					advertise.ShowVideo("bank", results.Add);

					Assert.Equal(new[] { Result.NoAdvertise }, results);
					Assert.Equal(1, game.Container.Resolve<WindowsController>().OpenWindows());
				}
			}
			finally
			{
				Appodeal.TestFailLoading = false;
			}
		}

		[Fact]
		public void PurchaseAnsweredUnpaidGrantsNothing()
		{
			using (var game = new GameScene())
			{
				var market = game.Container.Resolve<MarketController>();
				var goods = Engine.Asset<GoodsList>().All.First(x => x.Uid == "nuclear_coins_1");
				var completed = new List<Goods>();

				market.Buy(goods, completed.Add);
				game.Frames(5);

				Assert.Equal("$0.99", market.Price(goods));
				Assert.Empty(completed);
			}
		}

		[Fact]
		public void PurchaseCheckRefusesAPaidPurchase()
		{
			using (var server = new PurchaseCheckServer(8790))
			using (var game = new GameScene())
			{
				var market = game.Container.Resolve<MarketController>();
				var refusals = new List<string>();
				game.Container.Resolve<CheckPurchase>().OnFailedPurchace += (product, token, log) => refusals.Add(product);
				var goods = Engine.Asset<GoodsList>().All.First(x => x.Uid == "nuclear_coins_1");
				var completed = new List<Goods>();

				BillingStore.ApproveNextPurchase();
				market.Buy(goods, completed.Add);
				RunUntil(game, () => refusals.Count > 0);

				Assert.Equal(new[] { "nuclear_coins_1" }, refusals);
				Assert.Equal(1, server.Refused);
				Assert.Empty(completed);
			}
		}

		[Fact]
		public void CrossPromoManifestLoadsFromTheLocalServer()
		{
			var data = Path.Combine(AppContext.BaseDirectory, "002_Survival", "Assets", "CrossPromo");
			using (var server = new CrossPromoServer(data, 8791))
			using (var game = new GameScene())
			{
				RunUntil(game, () => CrossPromoManager.Instance.IsLoaded);

				var promo = CrossPromoManager.Instance;
				Assert.Equal(server.FolderUrl, promo.folderPath);
				Assert.Equal(1, promo.GetCount());
				Assert.Equal("Survival island", promo.GetTitle(0));
				Assert.Equal(1, promo.GetPicture(0).texture.width);
			}
		}

		/// <summary>Runs frames while an answer comes over HTTP, for at most 5 s.</summary>
		private static void RunUntil(GameScene game, Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			while (!done() && watch.ElapsedMilliseconds < 5000)
			{
				game.Frames(1);
				System.Threading.Thread.Sleep(10);
			}
		}
	}
}
