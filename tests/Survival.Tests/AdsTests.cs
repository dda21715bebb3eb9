/*
 * Checks the game's ad, shop and purchase paths: a rewarded bank video, a video that fails to
 * load, purchases the billing store leaves unpaid, a purchase check answered by a local server,
 * the cross-promo manifest loaded from a local server, and interstitials shown when a window
 * closes. Several tests change static state (the TestFailLoading flag,
 * Settings.instance._checkAPI, Application.logMessageReceived) and restore it in finally, so later
 * tests in the same process start from the defaults. ReturningPlayer gives a scene that has
 * already made its player save, and RunUntil keeps frames running while an HTTP answer is awaited.
 */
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
using Survival.Controllers;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Survival.Widgets.UI.Cells_Controllers;
using Survival.Windows;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
	public class AdsTests
	{
		[Fact]
		public void BankVideoPaysCoinsOnce()
		{
			using (var game = ReturningPlayer())
			{
				var panel = OpenShop(game);
				var player = game.Container.Resolve<PlayerManager>().GetPlayerJson();
				var coins = player.Dublon;
				// The reward is read from the coins_video entry of the GoodsList asset, so the
				// assert follows the data rather than a fixed number.
				var reward = Engine.Asset<GoodsList>().All.First(x => x.Uid == "coins_video").Reward[0].Amount;
				game.Frames(2);

				// The payment is checked three frames after the tap and must equal exactly one
				// reward; paying twice would overshoot coins + reward.
				Tap(panel.VideoCell.GetComponentInChildren<UISimpleButton>());
				game.Frames(3);

				Assert.Equal(coins + reward, player.Dublon);
			}
		}

		[Fact]
		public void RewardedVideoThatFailsToLoadPaysNothingAndTellsThePlayer()
		{
			// The flag is set before the scene is made so the video never loads, and finally
			// resets it even when an assert fails.
			Appodeal.TestFailLoading = true;
			try
			{
				using (var game = new GameScene())
				{
					var advertise = game.Container.Resolve<AdvertiseShow>();
					game.Frames(2);
					Assert.False(advertise.IsVideoReady());

					var results = new List<Result>();
					// Results are checked without running a frame, so ShowVideo must call back at
					// once with exactly one NoAdvertise.
					advertise.ShowVideo("bank", results.Add);

					Assert.Equal(new[] { Result.NoAdvertise }, results);
					Assert.Equal(2, game.Container.Resolve<WindowsController>().OpenWindows());
				}
			}
			finally
			{
				Appodeal.TestFailLoading = false;
			}
		}

		[Fact]
		public void PurchasesAnsweredUnpaidGrantNothing()
		{
			using (var game = ReturningPlayer())
			{
				var panel = OpenShop(game);
				var player = game.Container.Resolve<PlayerManager>().GetPlayerJson();
				var coins = player.Dublon;
				var windows = game.Container.Resolve<WindowsController>().OpenWindows();
				// Orders is static on BillingStore and may hold counts from earlier tests, so only
				// its growth is checked.
				var orders = BillingStore.Orders;

				// Every IAP cell in the shop is clicked, and seven orders are expected from them;
				// none may pay coins or open a window.
				foreach (var cell in panel.GetComponentsInChildren<UIRegularIAPCell>())
					cell.Click();
				game.Frames(5);

				Assert.Equal(orders + 7, BillingStore.Orders);
				Assert.Equal(coins, player.Dublon);
				Assert.Equal(windows, game.Container.Resolve<WindowsController>().OpenWindows());
			}
		}

		[Fact]
		public void PurchaseCheckRefusesAPaidPurchase()
		{
			// The check address is a global setting, so it is saved here and put back in finally
			// for the other tests.
			var checkUrl = Settings.instance._checkAPI;
			try
			{
				using (var server = new PurchaseCheckServer(0))
				using (var game = new GameScene())
				{
					Settings.instance._checkAPI = server.BaseUrl + "gameserver/check-in-app";
					var market = game.Container.Resolve<MarketController>();
					var refusals = new List<string>();
					game.Container.Resolve<CheckPurchase>().OnFailedPurchace += (product, token, log) => refusals.Add(product);
					var goods = Engine.Asset<GoodsList>().All.First(x => x.Uid == "nuclear_coins_1");
					var completed = new List<Goods>();

					// The store approves this one purchase, so the refusal can come only from the
					// server's check; RunUntil waits up to 5 s for it.
					BillingStore.ApproveNextPurchase();
					market.Buy(goods, completed.Add);
					RunUntil(game, () => refusals.Count > 0);

					// The asserts expect one refusal for the product, one refused request on the
					// server, and no call to Buy's completion callback.
					Assert.Equal(new[] { "nuclear_coins_1" }, refusals);
					Assert.Equal(1, server.Refused);
					Assert.Empty(completed);
				}
			}
			finally
			{
				Settings.instance._checkAPI = checkUrl;
			}
		}

		[Fact]
		public void CrossPromoManifestLoadsFromTheLocalServer()
		{
			// The manifest and its picture are served from the CrossPromo folder next to the test
			// binaries.
			var data = Path.Combine(AppContext.BaseDirectory, "002_Survival", "Assets", "CrossPromo");
			using (var server = new CrossPromoServer(data, 0))
			using (var game = new GameScene())
			{
				// The manager as the ProjectContext made it, but with its address setting on this test's server.
				Assert.StartsWith("http://127.0.0.1:", CrossPromoManager.Instance.folderPath);
				UnityEngine.Object.DestroyImmediate(CrossPromoManager.Instance.gameObject);
				var promo = new GameObject("CrossPromoManager").AddComponent<CrossPromoManager>();
				// The new manager gets the server's folder URL before any frame runs, and frames
				// then run until it reports IsLoaded.
				promo.folderPath = server.FolderUrl;
				RunUntil(game, () => promo.IsLoaded);

				Assert.Equal(1, promo.GetCount());
				Assert.Equal("Survival island", promo.GetTitle(0));
				Assert.Equal(1, promo.GetPicture(0).texture.width);
			}
		}

		[Fact]
		public void AClosedWindowShowsAnInterstitialUntilAdsAreTurnedOff()
		{
			var shown = new List<string>();
			// Interstitials are counted from analytics log lines, so the handler is removed in
			// finally; otherwise it would keep collecting during later tests.
			Application.LogCallback log = (text, trace, type) =>
			{
				if (text.StartsWith("[Analytics] ad.impression.interstitial"))
					shown.Add(text);
			};
			Application.logMessageReceived += log;
			try
			{
				using (var game = new GameScene())
				{
					var backpack = game.Container.Resolve<Survival.Views.UIBackpackView>();
					var windows = game.Container.Resolve<WindowsController>();
					// The backpack is opened through its window signal and closed with its _close
					// button; two frames later exactly one interstitial, tagged windowclose, has
					// been logged.
					windows.Window<BackpackManager, string>().Fire("InventoryInfoNEW");
					backpack.transform.Find("_close").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
					game.Frames(2);
					Assert.Single(shown);
					Assert.Contains("windowclose", shown[0]);

					// After DisableAdvertise, the same open and close log nothing new, so shown
					// still holds one line.
					game.Container.Resolve<AdvertiseShow>().DisableAdvertise();
					windows.Window<BackpackManager, string>().Fire("InventoryInfoNEW");
					backpack.transform.Find("_close").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
					game.Frames(2);
					Assert.Single(shown);
				}
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
		}

		/// <summary>The Game scene restarted over the save of a player made on the first start.</summary>
		private static GameScene ReturningPlayer()
		{
			string folder;
			using (var game = new GameScene())
			{
				// The first start makes the player (the HUD loads the save); quitting keeps it.
				folder = game.SaveFolder;
				game.Frames(1);
				Application.Quit();
				game.Frames(1);
			}
			// The folder outlives the first scene, and the second GameScene opens over it.
			return new GameScene(folder);
		}

		/// <summary>Opens the bank window, as the HUD's coin button does; the shop is its main panel.</summary>
		private static UIRegularIAPsPanel OpenShop(GameScene game)
		{
			game.Container.Resolve<WindowsController>().Window<BankManager, string>().Fire("hud");
			return game.Container.Resolve<UIRegularIAPsPanel>();
		}

		private static void Tap(UISimpleButton button)
		{
			// onClick is invoked directly, without pointer events, so the button's interactable
			// state is not consulted.
			button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		}

		/// <summary>Runs frames while an answer comes over HTTP, for at most 5 s.</summary>
		private static void RunUntil(GameScene game, Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			// The loop checks done before every frame and stops on timeout without failing, which
			// leaves the caller's asserts to report it; with 10 ms of sleep per round, at most
			// about 500 rounds fit in 5 s.
			while (!done() && watch.ElapsedMilliseconds < 5000)
			{
				game.Frames(1);
				// The sleep gives the server's answer time to arrive between frames.
				System.Threading.Thread.Sleep(10);
			}
		}
	}
}
