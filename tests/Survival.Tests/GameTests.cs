/*
 * End-to-end tests of a started game: coin payments and the bank offer, saving on quit, every
 * fifteen seconds and on pause, eating from the belt, and buying a process slot. Most start from
 * FirstStart, which runs one scene so the HUD creates and saves a new player, quits, and hands
 * back the save folder for a second GameScene. Frames advances the scene so that loading, saving
 * and window changes take effect before anything is asserted.
 */
using System.Linq;
using System.Reflection;
using Containers;
using Containers.Controllers;
using Dublons;
using Dublons.Signals;
using Survival.Controllers;
using Survival.Controllers.Processes.Windows.BuyMore;
using Survival.Controllers.Windows.NeedMore;
using Survival.Models;
using Survival.Views.Panels;
using Survival.Views.UIView;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class GameTests
	{
		/// <summary>
		/// The first start makes a new player (the HUD loads the save), then the game is quit.
		/// </summary>
		private static string FirstStart()
		{
			using (var first = new GameScene())
			{
				first.Frames(1);
				// The quit is followed by one more frame so its handling can save the new player
				// before the scene is disposed; only the folder outlives the scene.
				Application.Quit();
				first.Frames(1);
				return first.SaveFolder;
			}
		}

		[Fact]
		public void CoinsAreAddedAndPaidAndAShortPaymentOffersTheBank()
		{
			using (var game = new GameScene(FirstStart()))
			{
				game.Frames(1);
				var coins = game.Container.Resolve<DublonsManager>();
				var signals = game.Container.Resolve<DublonSignals>();
				// A new player starts with 100 coins; adding 50 and paying 30 gives 100 + 50 - 30
				// = 120.
				Assert.Equal(100, coins.GetDublons());

				signals.DublonAdd.Fire(50);
				var paid = false;
				var shortOf = false;
				// The first callback runs when the balance covers the price, the second when it
				// does not.
				signals.DublonSubtract.Fire(30, () => paid = true, () => shortOf = true);
				Assert.True(paid);
				Assert.Equal(120, coins.GetDublons());

				// 500 is more than 120, so only the short callback runs; paid keeps the true set
				// before and the balance stays at 120.
				signals.DublonSubtract.Fire(500, () => paid = false, () => shortOf = true);
				Assert.True(shortOf);
				Assert.True(paid);
				Assert.Equal(120, coins.GetDublons());
				// Single throws unless exactly one YesNoPopup is active after the short payment.
				var popup = Object.FindObjectsOfType<YesNoPopup>().Single(x => x.gameObject.activeInHierarchy);

				// "Yes" on the popup opens the bank.
				var yes = (Component)typeof(YesNoPopup).GetField("_yes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
				// The popup's private _yes field, read by reflection, holds the button whose click
				// is invoked here.
				yes.GetComponent<Button>().onClick.Invoke();
				// One frame lets the bank open before IsOpen is read.
				game.Frames(1);
				Assert.True(game.Container.Resolve<BankManager>().IsOpen);
			}
		}

		[Fact]
		public void QuitSavesAndTheNextStartRestoresThePlayer()
		{
			string folder;
			using (var game = new GameScene(FirstStart()))
			{
				folder = game.SaveFolder;
				game.Frames(1);
				// Put returns true when there is room; the 7 ropes join the start kit's 3.
				Assert.True(game.Container.Resolve<StackContainer>().Put(new ThingType("Rope"), 7));
				game.Container.Resolve<System.Collections.Generic.List<Status>>().First(x => x.Uid == "Hunger").SetValue(40);

				// Quitting plus one frame saves the changed backpack and hunger to the folder
				// reopened below.
				Application.Quit();
				game.Frames(1);
			}

			using (var game = new GameScene(folder))
			{
				game.Frames(1);
				// The folder now holds a saved player, so no new player is made and the HUD is
				// shown.
				Assert.False(game.Container.Resolve<PlayerManager>().IsNewPlayer);
				Assert.True(game.Container.Resolve<Survival.Views.HudPanelView>().gameObject.activeSelf);
				Assert.Equal(3 + 7, game.Container.Resolve<StackContainer>().Count("Rope"));
				Assert.Equal(40, game.Container.Resolve<System.Collections.Generic.List<Status>>().First(x => x.Uid == "Hunger").Value);
			}
		}

		[Fact]
		public void TheGameSavesEveryFifteenSecondsAndOnPause()
		{
			string folder;
			using (var game = new GameScene(FirstStart()))
			{
				folder = game.SaveFolder;
				var backpack = game.Container.Resolve<StackContainer>();
				backpack.Put(new ThingType("Rope"), 2);
				// 16 * 60 frames, a little over 16 s as the WorldTime check below bears out, pass
				// the fifteen-second save with 3 + 2 ropes.
				game.Frames(16 * 60);
				backpack.Put(new ThingType("Rope"), 3);
				// Pause saves again with 3 + 5 ropes; the 4 put after it are never saved, since
				// the scene is disposed without quitting, so the reload counts 8.
				game.Container.Resolve<Acme.Gui.Signals.Pause>().Fire(true);
				game.Frames(2);
				backpack.Put(new ThingType("Rope"), 4);
			}

			using (var game = new GameScene(folder))
			{
				Assert.Equal(3 + 5, game.Container.Resolve<StackContainer>().Count("Rope"));
				// WorldTime saved on the pause lies between 16 and 17 s.
				Assert.InRange(game.Container.Resolve<Observer.ObserverManager>().GetObserver<float>("WorldTime").Value, 16f, 17f);
			}
		}

		[Fact]
		public void TheUseButtonEatsTheSelectedFish()
		{
			using (var game = new GameScene())
			{
				// This scene starts without FirstStart; the belt storage is resolved by its id.
				IStorage belt = game.Container.ResolveId<IStorage>("belt");
				game.Container.Resolve<ContainersFactory>().Cell(belt).Put(0, new ThingType("FishFried"), 2);
				var hunger = game.Container.Resolve<System.Collections.Generic.List<Status>>().First(x => x.Uid == "Hunger");
				hunger.SetValue(50);
				var selection = game.Container.Resolve<SelectionManager>();
				// The belt must be registered with the selection before clicks on it are handled.
				selection.Register(belt);

				// Selecting belt cell 0 and using it eats one fried fish: hunger goes from 50 to
				// 80 and the stack of 2 drops to 1.
				selection.OnClick(0, belt);
				selection.OnUse();

				Assert.Equal(80, hunger.Value);
				Assert.Equal(1, belt.Cells[0].Quantity);
			}
		}

		[Fact]
		public void CoinsBuyAnExtraProcessSlot()
		{
			using (var game = new GameScene(FirstStart()))
			{
				game.Frames(1);
				var processes = game.Container.Resolve<ProcessesManager>();
				// A new player has three process slots.
				Assert.Equal(3, processes.GetMax());

				// The status bar's slots button, the offer to buy more, and the second offer's button.
				Tap(game.Container.Resolve<UIHudStatusBar>(), "_processesButton");
				Tap(game.Container.Resolve<NeedMoreProcessesView>(), "_ok");
				var offers = game.Container.Resolve<BuyMoreView>();
				// Index 1 picks the second offer button; buying with it closes the offers view.
				offers.GetComponentsInChildren<BuyMoreButton>()[1].GetComponent<Button>().onClick.Invoke();
				Assert.False(offers.gameObject.activeSelf);

				Assert.Equal(4, processes.GetMax());
				// The fourth slot cost 20 of the new player's 100 coins, leaving 80.
				Assert.Equal(80, game.Container.Resolve<DublonsManager>().GetDublons());
			}
		}
	}
}
