using System.Collections.Generic;
using System.Linq;
using Acme.Market;
using AppodealAds.Unity.Api;
using Containers;
using Containers.Controllers;
using DamageSystem;
using DamageSystem.HealthBar;
using DefaultNamespace.Survival.Ai.Enemy;
using Dublons;
using Survival.GameOver;
using Survival.Models;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.UIView;
using Survival.Widgets;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class FightTests
	{
		/// <summary>
		/// From GameOver the bank opens from the respawn window's button and from "Yes" on the
		/// not-enough-coins popup; closing it returns to the respawn window.
		/// </summary>
		[Fact]
		public void TheBankOpensFromGameOverBothWaysAndClosesBackToTheRespawnWindow()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				var respawn = GameOverTests.Respawn(game, GameOverTests.Die(game));
				Tap(respawn, "_bank");
				game.Frames(1);
				var bank = Object.FindObjectOfType<UIBankView>();
				Assert.True(bank.gameObject.activeInHierarchy);
				Tap(bank, "_close");
				game.Frames(40);
				Assert.False(bank.gameObject.activeInHierarchy);
				Assert.True(respawn.gameObject.activeInHierarchy);

				Assert.True(game.Container.Resolve<DublonsManager>().Buy(90));
				Tap(respawn, "_respawnByDublon");
				game.Frames(1);
				Tap(Object.FindObjectsOfType<YesNoPopup>().Single(), "_yes");
				game.Frames(1);
				Assert.True(bank.gameObject.activeInHierarchy);
				Tap(bank, "_close");
				game.Frames(1);
				Assert.False(bank.gameObject.activeInHierarchy);
				Assert.True(respawn.gameObject.activeInHierarchy);
			}
		}

		/// <summary>A zombie in the spear's reach, straight ahead of the player holding a spear.</summary>
		private static BaseEnemyManager ZombieAhead(GameScene game)
		{
			ActionTests.Select(game, "WoodenSpear", 1);
			var zombie = game.Container.Resolve<EnemyFabric>().Create("ZombieSwimmer", TypeManager.ZombieSwimmer, new Vector3(0f, 0f, 2f));
			game.Container.Resolve<Movement>().LookAt(zombie.GetObject.transform.position);
			game.Frames(1);
			return zombie;
		}

		/// <summary>The enemy's bar on the HUD's health bar layer.</summary>
		private static UIHealthBarPanel Bar(GameScene game, BaseEnemyManager enemy)
		{
			return game.Container.Resolve<UIHealthBarView>().GetComponentsInChildren<UIHealthBarPanel>(true).Single(x => x.Target == enemy.GetObject.transform);
		}

		[Fact]
		public void AHitZombieShowsItsHealthBar()
		{
			using (var game = new GameScene())
			{
				var zombie = ZombieAhead(game);
				var bar = Bar(game, zombie);
				Assert.False(bar.transform.Find("_content").gameObject.activeInHierarchy);

				ActionTests.Press(game, ActionTests.Controls(game), 0);

				Assert.True(bar.Value < 1f);
				Assert.True(bar.transform.Find("_content").gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// Hunger going low while the backpack is open makes its food blink; thirst going low then
		/// blinks the drinks instead.
		/// </summary>
		[Fact]
		public void LowHungerBlinksTheFoodInTheOpenBackpack()
		{
			using (var game = new GameScene())
			{
				var backpack = game.Container.Resolve<ContainersFactory>().Cell(game.Container.ResolveId<IStorage>("backpack"));
				var index = backpack.FindFirstEmpty();
				backpack.Put(index, new ThingType("FishFresh"), 2);
				Tap(game.Container.Resolve<UIHudControlsPanel>(), "_backpackButton");
				var cell = game.Container.Resolve<UIInventoryPanelExtendable>().transform.Find("_inventory").GetComponent<UIDragContainerDisplay>().Cells[index];
				var blink = cell.transform.Find("_anim").GetComponent<Animator>();
				var statuses = game.Container.Resolve<List<Status>>();

				statuses.First(x => x.Uid == "Hunger").SetValue(29);
				game.Frames(1);
				Assert.True(blink.GetBool("Blink"));
				statuses.First(x => x.Uid == "Thirst").SetValue(29);
				game.Frames(1);
				Assert.False(blink.GetBool("Blink"));
			}
		}

		/// <summary>
		/// Each step of the first start's overlay shows its hint on the HUD, and the last one done
		/// hides it; a low vital's warning shows for a few seconds.
		/// </summary>
		[Fact]
		public void TheTutorialHintsAndALowWarningAppearOnTheHud()
		{
			using (var game = new GameScene())
			{
				var line = game.Container.Resolve<UIHudMessagePanel>().transform.Find("_text").GetComponent<Text>();
				Assert.Equal("Swipe the screen to look around", line.text);
				game.Frames(40);
				Assert.Equal("Use the stick to walk", line.text);
				game.Container.Resolve<UIHudControlsPanel>().MoveTouchpad.OnPointerDown(null);
				game.Frames(130);
				Assert.Equal("Hold the action button to throw the hook", line.text);
				// The hook (the belt's first cell) thrown with the held action button, then pulled in.
				var controls = ActionTests.Controls(game);
				game.Container.Resolve<UIHudBeltPanel>().GetComponentInChildren<UIContainerDisplay>()._cells[0].OnPointerClick(null);
				ActionTests.Press(game, controls, 10);
				for (var i = 0; i < 120 && line.text != "Tap the action button to pull the hook in"; i++)
					game.Frames(1);
				Assert.Equal("Tap the action button to pull the hook in", line.text);
				Assert.True(line.gameObject.activeInHierarchy);
				game.Frames(300);
				Assert.False(line.gameObject.activeInHierarchy);

				game.Container.Resolve<List<Status>>().First(x => x.Uid == "Hunger").SetValue(20);
				game.Frames(1);
				Assert.Equal("You are hungry: eat something", line.text);
				Assert.True(line.gameObject.activeInHierarchy);
				game.Frames(60 * 4);
				Assert.False(line.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// A wave's lone swimmer, spawned where the waves start (in the water, on a ring around the
		/// raft), swims to the player, climbs aboard to the player's height and strikes.
		/// </summary>
		[Fact]
		public void AWaveZombieBoardsTheRaftAndFights()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				var health = game.Container.Resolve<PlayerStatus>().Health;
				var zombie = game.Container.Resolve<EnemyFabric>().Create("ZombieSwimmer", TypeManager.ZombieSwimmer, new Vector3(8f, -1f, 0f), new Vector3(0f, 90f, 0f));
				for (var i = 0; i < 60 * 20 && health.Value == health.Maximum; i++)
					game.Frames(1);

				var player = game.Container.Resolve<Movement>().Position;
				Assert.True(health.Value < health.Maximum);
				Assert.Equal(player.y, zombie.GetObject.transform.position.y, 3);
			}
		}

		/// <summary>A shark killed counts one kill on the GameOver statistics.</summary>
		[Fact]
		public void OneKilledSharkCountsOneKill()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				var shark = game.Container.Resolve<EnemyFabric>().GetManagers().Values.Single(m => m.GetTruncateUid == "Shark");
				game.Container.Resolve<DamageManager>().DoDamage(shark.GetObject, shark.GetModel.MaxHP);
				game.Frames(2);

				var statistics = GameOverTests.Die(game);
				Assert.Equal("1", statistics.transform.Find("_sharkKills").GetComponent<Text>().text);
			}
		}

		/// <summary>
		/// A spear held on a zombie for less than a swing (twice the use clip's length) strikes once, not
		/// every frame.
		/// </summary>
		[Fact]
		public void AHeldSpearStrikesOnceASwing()
		{
			using (var game = new GameScene())
			{
				var zombie = ZombieAhead(game);
				ActionTests.Press(game, ActionTests.Controls(game), 20);

				Assert.InRange(Bar(game, zombie).Value, 0.7f, 0.9f);
			}
		}

		/// <summary>
		/// A refill whose video fails to load locks the hunger button, and the lock stays while a refill
		/// would be offered.
		/// </summary>
		[Fact]
		public void AFailedRefillStaysLocked()
		{
			Appodeal.TestFailLoading = true;
			try
			{
				using (var game = new GameScene())
				{
					var hunger = game.Container.Resolve<List<Status>>().First(x => x.Uid == "Hunger");
					hunger.SetValue(20);
					hunger.Timer = hunger.Period;
					game.Frames(2);
					var bar = game.Container.Resolve<UIHudStatusBar>();
					Tap(bar, "_hungerRestore");
					game.Frames(60);

					Assert.Equal(20, hunger.Value);
					Assert.False(bar.transform.Find("_hungerRestore").gameObject.activeSelf);
					Assert.True(bar.transform.Find("_hungerLocked").gameObject.activeSelf);

					// Fed again, no refill is offered and the lock goes.
					hunger.SetValue(90);
					game.Frames(1);
					Assert.False(bar.transform.Find("_hungerLocked").gameObject.activeSelf);
				}
			}
			finally
			{
				Appodeal.TestFailLoading = false;
			}
		}

		/// <summary>
		/// The bank, opened from the status bar, pays three videos a day; then its video button is
		/// gone and a fourth pays nothing.
		/// </summary>
		[Fact]
		public void TheFourthBankVideoOfADayPaysNothing()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				Tap(game.Container.Resolve<UIHudStatusBar>(), "_bankButton");
				game.Frames(1);
				var cell = game.Container.Resolve<UIRegularIAPsPanel>().VideoCell;
				var coins = game.Container.Resolve<DublonsManager>();
				var reward = Engine.Asset<GoodsList>().All.First(x => x.Uid == "coins_video").Reward[0].Amount;
				var paid = new List<int>();
				for (var i = 0; i < 4; i++)
				{
					var before = coins.GetDublons();
					if (cell.transform.Find("_showButton").gameObject.activeInHierarchy)
						Tap(cell, "_showButton");
					game.Frames(3);
					paid.Add(coins.GetDublons() - before);
					var popup = Object.FindObjectOfType<PurchaseDonePopup>();
					if (popup)
						Tap(popup, "_ok");
					game.Frames(1);
				}

				Assert.Equal(new[] { reward, reward, reward, 0 }, paid);
			}
		}
	}
}
