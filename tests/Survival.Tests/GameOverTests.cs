using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui;
using Containers.Controllers;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Dublons;
using Survival.GameOver;
using Survival.Map;
using Survival.Models;
using Survival.Views;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Windows;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
	public class GameOverTests
	{
		/// <summary>The player's health runs out in the Game scene: the GameOver scene shows the statistics.</summary>
		internal static StatisticsWindowView Die(GameScene game)
		{
			game.Container.Resolve<List<Status>>().First(x => x.Uid == "Health").SetValue(0);
			game.Frames(2);
			Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
			game.Frames(1);
			return Object.FindObjectOfType<StatisticsWindowView>();
		}

		/// <summary>Next on the statistics opens the respawn window (its buttons listen after 0.5 s).</summary>
		internal static RespawnWindowView Respawn(GameScene game, StatisticsWindowView statistics)
		{
			Tap(Part<Button>(statistics, "_next"));
			game.Frames(40);
			return Object.FindObjectOfType<RespawnWindowView>();
		}

		/// <summary>The first boxes opened in their order; after the boxes window closes (1.25 s), the Game scene starts again.</summary>
		private static void CloseBoxes(GameScene game, int opened)
		{
			var buttons = Part<OpenButtonForBox[]>(Object.FindObjectOfType<BoxesWindowView>(), "_buttons");
			for (int box = 0; box < opened; box++)
			{
				Tap(buttons[box]);
				game.Frames(1);
			}
			Tap(buttons[buttons.Length - 1]);
			game.Frames(90);
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			game.Frames(1);
		}

		/// <summary>What the engine logs while the play runs, each line after its type ("Exception: …").</summary>
		private static List<string> Logged(System.Action play)
		{
			var logs = new List<string>();
			Application.LogCallback log = (text, trace, type) => logs.Add(type + ": " + text);
			Application.logMessageReceived += log;
			try
			{
				play();
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
			return logs;
		}

		private static T Part<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		private static void Tap(Component button)
		{
			button.GetComponent<Button>().onClick.Invoke();
		}

		[Fact]
		public void DeathShowsTheStatisticsAndAVideoRespawnWithAFreeBoxReturnsToTheGame()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				game.Container.Resolve<StackContainer>().Put(new ThingType("Rope"), 7);
				game.Container.Resolve<List<Status>>().First(x => x.Uid == "Hunger").SetValue(0);
				var statistics = Die(game);
				Assert.Equal("YOU STARVED", Part<Text>(statistics, "_heading").text);
				Assert.Equal("0", Part<Text>(statistics, "_sharkKills").text);

				var respawn = Respawn(game, statistics);
				Assert.Equal("100", Part<Text>(respawn, "_dublonPlayer").text);
				Tap(Part<UISimpleButton>(respawn, "_respawnByVideo"));
				game.Frames(1);
				CloseBoxes(game, 1);

				// The backpack starts again (Plank 13, Thatch 4, Rope 3) with the free box (Plank or Thatch 3)
				// and the video's spear; the Rope beyond is lost.
				var stack = game.Container.Resolve<StackContainer>();
				Assert.Equal(13 + 4 + 3, stack.Count("Plank") + stack.Count("Thatch"));
				Assert.Equal(1, stack.Count("WoodenSpear"));
				Assert.Equal(3, stack.Count("Rope"));
				Assert.Equal(100, game.Container.Resolve<List<Status>>().First(x => x.Uid == "Health").Value);
			}
		}

		[Fact]
		public void CoinsPayTheRespawnAndKeepTheBackpackButTooFewCoinsDoNot()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				game.Container.Resolve<StackContainer>().Put(new ThingType("Rope"), 7);
				Tap(Part<UISimpleButton>(Respawn(game, Die(game)), "_respawnByDublon"));
				game.Frames(2);
				Assert.Equal("Game", SceneManager.GetActiveScene().name);
				game.Frames(1);
				Assert.Equal(3 + 7, game.Container.Resolve<StackContainer>().Count("Rope"));
				var coins = game.Container.Resolve<DublonsManager>();
				Assert.Equal(75, coins.GetDublons());

				// A second death has no bonus: 15 coins do not pay 25 and the bank is offered.
				Assert.True(coins.Buy(60));
				Tap(Part<UISimpleButton>(Respawn(game, Die(game)), "_respawnByDublon"));
				game.Frames(2);
				Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
				Assert.True(Object.FindObjectsOfType<YesNoPopup>().Single().gameObject.activeInHierarchy);
				Assert.Equal(15, game.Container.Resolve<DublonsManager>().GetDublons());
			}
		}

		[Fact]
		public void ANewGameWipesTheSaveButKeepsTheCoinsAsTheFirstDeathsTopUpAndTheBoxesLeftThem()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				game.Container.Resolve<StackContainer>().Put(new ThingType("Rope"), 7);
				Assert.True(game.Container.Resolve<DublonsManager>().Buy(60));
				List<string> logs = Logged(() =>
				{
					Tap(Part<UISimpleButton>(Respawn(game, Die(game)), "_newGame"));
					game.Frames(1);
					// The free box, the video box and the box for 30 coins.
					CloseBoxes(game, 3);
				});

				var stack = game.Container.Resolve<StackContainer>();
				Assert.InRange(stack.Count("Rope"), 3, 3 + 4);
				Assert.InRange(stack.Count("Plank"), 13, 13 + 3 + 7);
				Assert.Equal(100 - 30, game.Container.Resolve<DublonsManager>().GetDublons());
				Assert.Single(logs, x => x.StartsWith("Log: [Analytics] player.dublon.bonus"));
				Assert.DoesNotContain(logs, x => x.StartsWith("Exception") || x.Contains("tween failed"));
			}
		}

		/// <summary>A video ending after a new game or a paid respawn is chosen respawns nothing by video (a wiped backpack, the spear).</summary>
		[Theory]
		[InlineData("_newGame")]
		[InlineData("_respawnByDublon")]
		public void AVideoEndingAfterTheChoiceIsMadeChangesNothing(string choice)
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				game.Container.Resolve<StackContainer>().Put(new ThingType("Rope"), 7);
				var respawn = Respawn(game, Die(game));
				Tap(Part<UISimpleButton>(respawn, "_respawnByVideo"));
				Tap(Part<UISimpleButton>(respawn, choice));
				game.Frames(1);
				if (choice == "_newGame")
					CloseBoxes(game, 0);
				else
					game.Frames(2);
				Assert.Equal("Game", SceneManager.GetActiveScene().name);
				var stack = game.Container.Resolve<StackContainer>();
				Assert.Equal(choice == "_newGame" ? 3 : 10, stack.Count("Rope"));
				Assert.Equal(0, stack.Count("WoodenSpear"));
			}
		}

		[Fact]
		public void AfterAnIslandTripsReturnInterstitialADeathLeavesNoHudOfTheGameBehind()
		{
			using (var game = new GameScene())
			{
				List<string> logs = Logged(() =>
				{
					DataJobTests.SailToIslandWith(game, m => true);
					TapTests.TapIcon(game, m => m.SupportUid == "ReturnRaft");
					GameScene.Tap(game.Container.Resolve<UIBackToRaftPopup>(), "_ok");
					game.Frames(90);

					// Past the tutorial's 20th step, from which the map button works.
					game.Container.Resolve<IDataService>().SetInt("Tutorial.Await.Index", 20);
					StatisticsWindowView statistics = Die(game);
					game.Frames(10);
					Assert.Empty(Object.FindObjectsOfType<UIHudController>());

					// Respawned for coins, the player goes to the map and back: one HUD.
					Tap(Part<UISimpleButton>(Respawn(game, statistics), "_respawnByDublon"));
					game.Frames(3);
					GameScene.Tap(game.Container.Resolve<UIHudControlsPanel>(), "_mapButton");
					game.Frames(2);
					Assert.Equal("Map", SceneManager.GetActiveScene().name);
					GameScene.Tap(game.Container.ResolveId<LocationView>("BoatIsland"), "_button");
					game.Frames(3);
				});
				Assert.Equal("Game", SceneManager.GetActiveScene().name);
				Assert.Single(Object.FindObjectsOfType<UIHudController>());
				Assert.DoesNotContain(logs, x => x.StartsWith("Exception") || x.Contains("tween failed"));
			}
		}
	}
}
