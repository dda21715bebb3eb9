using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Acme.AbTest;
using Containers.Controllers;
using DefaultNamespace.Markers;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Quests;
using Quests.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Widgets;
using Survival.Widgets.UI.Controll;
using Things.Models;
using Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Survival.Tests
{
	public class TutorialTests
	{
		/// <summary>Frames pass until the tutorial starts the quest (four seconds after the last), and a second more.</summary>
		private static void Next(GameScene game, List<string> started, string quest)
		{
			for (var i = 0; i < 600 && !started.Contains(quest); i++)
				game.Frames(1);
			Assert.Contains(quest, started);
			game.Frames(60);
		}

		/// <summary>The recipe crafted through the HUD, paid for by what the player holds (the start kit and the staged box).</summary>
		private static void Craft(GameScene game, string uid)
		{
			var inventory = game.Container.Resolve<StackContainer>();
			foreach (var ingredient in game.Container.Resolve<Items>().Recipes.Single(r => r.Uid == uid).Consume)
				Assert.True(inventory.Count(ingredient.Thing.Uid) >= ingredient.Amount, uid + ": " + ingredient.Thing.Uid);
			DataJobTests.Craft(game, uid);
		}

		/// <summary>Taps the button the view shows as the child of that name.</summary>
		private static void TapShown(Component view, string button)
		{
			Assert.True(view.transform.Find(button).gameObject.activeInHierarchy, button);
			GameScene.Tap(view, button);
		}

		/// <summary>A loot's icon opens it (a locked chest is broken open by a video) and all is taken.</summary>
		private static void Loot(GameScene game, string uid)
		{
			TapTests.TapIcon(game, m => m.Uid == uid);
			var chest = game.Container.Resolve<UIDropContainerClosedPanel>();
			if (chest.gameObject.activeInHierarchy)
			{
				GameScene.Tap(chest, "_onBreak");
				game.Frames(60);
			}
			GameScene.Tap(game.Container.Resolve<UIDropContainerPanel>(), "_onTakeAll");
			game.Frames(1);
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void ANewGameRunsTheTutorialToItsEndOnceOnTheStartKitInEitherGroup(int group)
		{
			// The A/B test's group, which the first start draws, is drawn beforehand.
			string folder = Path.Combine(Path.GetTempPath(), "survival-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "PlayerPrefs.json"), "{ \"AbTest.Group\": " + group + " }");
			string next;
			using (var game = new GameScene(folder))
			{
				var hints = new List<string>();
				game.Container.Resolve<ShowTextMessage>().Listen((key, onClose) => hints.Add(key));
				var started = new List<string>();
				game.Container.Resolve<QuestSignals>().Awake.Listen(started.Add);
				var controls = ActionTests.Controls(game);
				Assert.True(UITutorialView.IsStart);

				// The overlay's steps: "Look" half a second in, "Move" two seconds after the stick is
				// touched, then the hook (the belt's first cell) thrown with the held action button and
				// pulled in.
				game.Frames(40);
				controls.MoveTouchpad.OnPointerDown(null);
				game.Frames(130);
				game.Container.Resolve<UIHudBeltPanel>().GetComponentInChildren<UIContainerDisplay>()._cells[0].OnPointerClick(null);
				ActionTests.Press(game, controls, 10);
				game.Frames(300);
				Assert.Equal(new[] { "Tutorial.Move", "Tutorial.HookDrop", "Tutorial.HookPull" }, hints);
				Assert.False(UITutorialView.IsStart);

				// The quests, through the HUD alone. The box staged at the player's feet, which he is
				// turned to, is picked up with the action button. The box and the start's backpack pay
				// for every recipe (nothing floats by during the tutorial for the hook to bring in).
				Next(game, started, "Tutorial01");
				ActionTests.Press(game, controls, 1);
				Next(game, started, "Tutorial02");
				Craft(game, "ThatchFoundation");
				DataJobTests.UseFromBelt(game, "ThatchFoundation", Vector3.zero, new Vector3(-1f, 0f, 0f));
				Next(game, started, "Tutorial03");
				Craft(game, "WoodenSpear");
				Next(game, started, "Tutorial04");
				Craft(game, "Fishingrod");
				Next(game, started, "Tutorial05");
				Craft(game, "Campfire");
				DataJobTests.UseFromBelt(game, "Campfire", new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f));
				// The campfire opened by its icon; a fish (put in the backpack) is cooked.
				Next(game, started, "Tutorial06");
				TapTests.TapIcon(game, m => m.SupportUid == "Campfire1");
				SaveTests.Cook(game, game.Container.Resolve<UIManufacturePanel>(), 1);
				GameScene.Tap(game.Container.Resolve<UIBackpackView>(), "_close");
				Next(game, started, "Tutorial07");
				Craft(game, "RainCatcher");
				// The rain catcher, built, fills a cup (loot of the islands' boxes and soldiers, put in the
				// backpack) for a video, and the thirsty player drinks it.
				DataJobTests.UseFromBelt(game, "RainCatcher", new Vector3(1f, 0f, 1f), new Vector3(2f, 0f, 1f));
				TapTests.TapIcon(game, m => m.SupportUid == "RainCatcher1");
				var catcher = game.Container.Resolve<UIManufacturePanel>();
				SaveTests.Cook(game, catcher, 1, "Cup");
				TapShown(catcher, "_speedUp");
				game.Frames(90);
				TapShown(catcher, "_collect");
				GameScene.Tap(game.Container.Resolve<UIBackpackView>(), "_close");
				var thirst = game.Container.Resolve<List<Status>>().First(x => x.Uid == "Thirst");
				Assert.InRange(thirst.Value, 70, 99);
				DataJobTests.UseFromBelt(game, "CupWater", new Vector3(1f, 0f, 1f), new Vector3(1f, 0f, -5f));
				Assert.Equal(100, thirst.Value);
				Assert.Equal(1, game.Container.Resolve<StackContainer>().Count("Cup"));

				// The A/B test's group 0 builds the boat and plays the island quests before the tutorial's
				// end, group 1 does not.
				Assert.Equal(group, game.Container.Resolve<AbTestManager>().Group);
				var islands = group == 0;
				if (islands)
				{
					Next(game, started, "Tutorial33");
					Craft(game, "Boat");
					DataJobTests.UseFromBelt(game, "Boat", new Vector3(1f, 0f, 2f), new Vector3(1f, 0f, 3f));
					Next(game, started, "Tutorial35_NewIsland");
					TapTests.TapIcon(game, m => m.Uid == "Tutorialisland");
					GameScene.Tap(game.Container.Resolve<SwimToIslandWindow>(), "_ok");
					game.Frames(60 * 4);
					GameScene.Tap(game.Container.Resolve<SwimIslandWindow>(), "_video");
					game.Frames(60 * 2);

					// The spear, taken from the backpack to the belt, strikes the island's zombie; then
					// its icon aims each blow till it is dead, and its loot is taken.
					Next(game, started, "Tutorial36_IslandZombie");
					var markers = game.Container.Resolve<HudMarkerManager>();
					string zombie = markers.Markers.Single(m => m.Icon == "icon_zombie_soldier").Uid;
					DataJobTests.UseFromBelt(game, "WoodenSpear", game.Container.Resolve<Movement>().Position, markers.Markers.Single(m => m.Uid == zombie).Position);
					for (var i = 0; i < 30 && markers.Markers.Single(m => m.Uid == zombie).Icon != "icon_loot_01"; i++)
					{
						TapTests.TapIcon(game, m => m.Uid == zombie);
						game.Frames(60);
					}
					Loot(game, zombie);

					// The three boxes by their icons.
					Next(game, started, "Tutorial37_FindBoxes");
					for (var i = 1; i <= 3; i++)
						Loot(game, markers.Markers.Single(m => m.SupportUid == "TutorialDrop" + i).Uid);
					Next(game, started, "Tutorial38_ReturnToRaft");
					TapTests.TapIcon(game, m => m.SupportUid == "ReturnRaft");
					GameScene.Tap(game.Container.Resolve<UIBackToRaftPopup>(), "_ok");
					game.Frames(90);
				}

				// The staged thatch floats off the raft: a tap on a bundle hooks it in, with any beside it.
				Next(game, started, "Tutorial08");
				var world = Object.FindObjectOfType<UIGameWorldRaycast>();
				for (var i = 0; i < 3; i++)
				{
					var thatch = Object.FindObjectsOfType<PickableComponent>().FirstOrDefault(p => p.Uid == "TutorialThatch");
					if (thatch == null)
						break;
					Vector2 point = Camera.main.WorldToScreenPoint(thatch.transform.position);
					world.OnPointerClick(new PointerEventData(null) { pressPosition = point, position = point });
					game.Frames(300);
				}

				var chain = new[] { "Tutorial01", "Tutorial02", "Tutorial03", "Tutorial04", "Tutorial05", "Tutorial06", "Tutorial07" }
					.Concat(islands ? new[] { "Tutorial33", "Tutorial35_NewIsland", "Tutorial36_IslandZombie", "Tutorial37_FindBoxes", "Tutorial38_ReturnToRaft" } : new string[0]);
				Assert.Equal(chain.Concat(new[] { "Tutorial08" }), started);
				Assert.True(game.Container.Resolve<TutorialManager>().TutorDone());
				next = islands ? "Tutorial11" : "Tutorial09";
				Application.Quit();
				game.Frames(1);
			}

			using (var game = new GameScene(folder))
			{
				var started = new List<string>();
				game.Container.Resolve<QuestSignals>().Awake.Listen(started.Add);
				game.Frames(250);
				Assert.True(game.Container.Resolve<TutorialManager>().TutorDone());
				Assert.False(UITutorialView.IsStart);
				Assert.Equal(new[] { next }, started);
			}
		}

		[Fact]
		public void AReturningPlayerResumesTheQuestChainWithoutTheOverlayAndARespawnDoesNotStartADoneStepAgain()
		{
			string folder;
			using (var game = new GameScene())
			{
				folder = game.SaveFolder;
				game.Frames(300);
				Assert.Contains(game.Container.Resolve<QuestManager>().Started, q => q.Uid == "Tutorial01");
				Application.Quit();
				game.Frames(1);
			}

			using (var game = new GameScene(folder))
			{
				var started = new List<string>();
				game.Container.Resolve<QuestSignals>().Awake.Listen(started.Add);
				game.Frames(250);
				Assert.False(UITutorialView.IsStart);
				Assert.Equal(new[] { "Tutorial01" }, started);
				Assert.Contains(Object.FindObjectsOfType<PickableComponent>(), p => p.Uid == "TutorialBox" && p.gameObject.activeInHierarchy);

				// The box picked up, the next step starts; the player dies and pays the respawn with coins.
				// The respawn resumes the step four seconds in, and he builds its floor piece before that:
				// the step stays done and the chain goes on.
				game.Frames(60);
				ActionTests.Press(game, ActionTests.Controls(game), 1);
				Next(game, started, "Tutorial02");
				GameScene.Tap(GameOverTests.Respawn(game, GameOverTests.Die(game)), "_respawnByDublon");
				game.Frames(3);
				started.Clear();
				game.Container.Resolve<QuestSignals>().Awake.Listen(started.Add);
				Craft(game, "ThatchFoundation");
				DataJobTests.UseFromBelt(game, "ThatchFoundation", Vector3.zero, new Vector3(-1f, 0f, 0f));
				Next(game, started, "Tutorial03");
				game.Frames(120);
				Assert.Equal(new[] { "Tutorial03" }, started);
				Assert.DoesNotContain(game.Container.Resolve<QuestManager>().Started, q => q.Uid == "Tutorial02");
			}
		}
	}
}
