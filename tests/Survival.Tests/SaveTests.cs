/*
 * Checks that game state survives restarts, an app pause and the game-over round trip, plus some
 * station, chest and fishing flows. A restart test keeps the first GameScene's SaveFolder and ends
 * that scene with Application.Quit or Engine.Pause before disposal. It then opens a second
 * GameScene on the same folder and checks what was loaded. Private helpers build a campfire, open
 * it through its HUD icon, advance time, kill the player and list the islands. Cook starts a cook
 * by dragging from the backpack and is internal so other test classes can reuse it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Acme.Gui.Controllers;
using Construct;
using Construct.Model;
using Containers;
using Containers.Controllers;
using DefaultNamespace.Survival.Islands;
using Quests;
using Quests.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.GameOver;
using Survival.Models;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Widgets;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class SaveTests
	{
		/// <summary>A floor piece with a campfire on it.</summary>
		private static void BuildCampfire(GameScene game)
		{
			// The foundation is created first with Air.Ground, then the campfire at the same point
			// with Air.Center, so the campfire stands on the floor piece. The frame lets both
			// pieces register.
			var builder = game.Container.Resolve<Builder>();
			var constructions = game.Container.Resolve<Constructions>();
			builder.Create(constructions.Find("ThatchFoundation"), Air.Ground, new Vector3(1f, 0f, 0f), Quaternion.identity);
			builder.Create(constructions.Find("Campfire"), Air.Center, new Vector3(1f, 0f, 0f), Quaternion.identity);
			game.Frames(1);
		}

		/// <summary>The campfire's icon on the HUD opens its panel.</summary>
		private static UIManufacturePanel OpenCampfire(GameScene game)
		{
			game.Frames(1);
			// Relies on the campfire built by BuildCampfire being the one whose marker SupportUid
			// is "Campfire1".
			TapTests.TapIcon(game, m => m.SupportUid == "Campfire1");
			game.Frames(1);
			return game.Container.Resolve<UIManufacturePanel>();
		}

		/// <summary>The recipe is picked and the fish (or the thing given) dragged from the backpack onto the input; the cook starts.</summary>
		internal static StationInstance Cook(GameScene game, UIManufacturePanel panel, int fish, string thing = "FishFresh")
		{
			// Clicking the first recipe slot picks that recipe and makes the campfire
			// StationManager.Current.
			panel.transform.Find("_recipesWindow").GetComponentInChildren<UIRecipeSlot>().OnPointerClick(null);
			StationInstance station = game.Container.Resolve<StationManager>().Current;
			IStorage backpack = game.Container.ResolveId<IStorage>("backpack");
			// The thing goes into the first empty backpack cell. It is clicked there and dragged
			// onto input cell 0, the way a player would move it.
			var index = System.Array.FindIndex(backpack.Cells, c => c.IsEmpty());
			game.Container.Resolve<ContainersFactory>().Cell(backpack).Put(index, new ThingType(thing), fish);
			var selection = game.Container.Resolve<SelectionManager>();
			selection.OnClick(index, backpack);
			selection.OnDrag(0, station.StorageInput);
			// The panel's roughly once-a-second refresh has to see the filled input before the
			// cook counts as started.
			ASecond();
			return station;
		}

		/// <summary>A second and a half passes, then a frame: the station panel refreshes about once a second.</summary>
		private static void ASecond()
		{
			// Engine.Frame with a value moves the clock on 1.5 seconds in one step, and the plain
			// Frame after it lets the updates that follow run.
			Engine.Frame(1.5f);
			Engine.Frame();
		}

		/// <summary>The player's health runs out; Next on the statistics shows the respawn window.</summary>
		private static void Die(GameScene game)
		{
			// Health is set straight to 0. Three frames let the death and the statistics window
			// come up; after Next, 40 frames let the respawn window appear.
			game.Container.Resolve<List<Status>>().First(x => x.Uid == "Health").SetValue(0);
			game.Frames(3);
			Tap(Object.FindObjectOfType<StatisticsWindowView>(), "_next");
			game.Frames(40);
		}

		/// <summary>The islands by number, with their timers.</summary>
		private static string[] Islands(GameScene game)
		{
			// Each entry joins the island's index uid and its timer id with "/", so comparing the
			// arrays before and after checks order, identity and timers together.
			return game.Container.Resolve<IslandsGenerator>().IslandManagers.Select(m => m.GetModel().Index.GetUid() + "/" + m.GetModel().TimerId).ToArray();
		}

		[Fact]
		public void ACampfiresCookGoesOnAfterARestart()
		{
			string folder;
			using (var game = new GameScene())
			{
				// The folder is read before the scene is disposed, so the second scene loads the
				// same save.
				folder = game.SaveFolder;
				BuildCampfire(game);
				Cook(game, OpenCampfire(game), 1);
				// Quitting and then running one frame gives the quit handling its chance to write
				// the save before disposal.
				Application.Quit();
				game.Frames(1);
			}
			using (var game = new GameScene(folder))
			{
				UIManufacturePanel panel = OpenCampfire(game);
				StationInstance station = game.Container.Resolve<StationManager>().Current;
				// After the restart the panel opens on the running cook rather than the recipe
				// list, and the recipe is still FishFried.
				Assert.False(panel.RecipieWindowOpen);
				Assert.Equal("FishFried", station.Manufacture.Recipe.Uid);
				ASecond();
				// Speeding up and then one more refresh finishes the cook: output cell 0 holds
				// FishFried and input cell 0 is empty.
				Tap(panel, "_speedUp");
				ASecond();
				Assert.Equal("FishFried", station.StorageOutput.Cells[0].Thing.Uid.Uid);
				Assert.True(station.StorageInput.Cells[0].IsEmpty());
			}
		}

		[Fact]
		public void ARenameIsKeptWhenTheAppIsPausedAndThenKilled()
		{
			string folder;
			using (var game = new GameScene())
			{
				folder = game.SaveFolder;
				// The backpack button opens the inventory info panel, and its _change button opens
				// the rename popup.
				Tap(game.Container.Resolve<UIHudControlsPanel>(), "_backpackButton");
				Tap(game.Container.Resolve<UIInventoryInfoPanelNEW>(), "_change");
				var popup = game.Container.Resolve<ChangeNamePopup>();
				popup.transform.Find("_name").GetComponent<InputField>().text = "Robinson";
				Tap(popup, "_accept");
				// The scene is paused and then disposed without a quit, so the rename must already
				// be saved by the pause alone.
				Engine.Pause(true);
			}
			using (var game = new GameScene(folder))
				Assert.Equal("Robinson", game.Container.Resolve<UIHudStatusBar>().transform.Find("_name").GetComponent<Text>().text);
		}

		[Fact]
		public void AShortCookHoldsItsProcessSlotOnlyWhileItCooks()
		{
			using (var game = new GameScene())
			{
				BuildCampfire(game);
				Cook(game, OpenCampfire(game), 2);
				var processes = game.Container.Resolve<ProcessesManager>();
				// One cook holds exactly one process slot while it runs.
				Assert.Equal(1, processes.GetCurrent());

				// Two fish of 3 s each (before the tutorial's fifth step).
				Engine.Frame(7f);
				Engine.Frame();
				Assert.Equal(0, processes.GetCurrent());
			}
		}

		[Fact]
		public void TheIslandsAreKeptThroughTheGameOverRoundTrip()
		{
			using (var game = new GameScene())
			{
				// Fires the HUD window, marks the tutorial done and completes Tutorial08. After
				// that the generator must hold four islands.
				game.Container.Resolve<WindowsController>().Window<HudPanelManager>().Fire();
				game.Frames(1);
				game.Container.Resolve<TutorialManager>().SetDone();
				game.Container.Resolve<QuestSignals>().Done.Fire("Tutorial08");
				string[] islands = Islands(game);
				Assert.Equal(4, islands.Length);

				// The player dies and pays the respawn with coins.
				Die(game);
				// Paying for the respawn must keep the player in the "Game" scene with the same
				// islands, in the same order and with the same timers.
				Tap(Object.FindObjectOfType<RespawnWindowView>(), "_respawnByDublon");
				game.Frames(3);
				Assert.Equal("Game", SceneManager.GetActiveScene().name);
				Assert.Equal(islands, Islands(game));
				// Their boxes are the world's box prefabs, made once a run as assets are.
				var environment = game.Container.Resolve<IslandsEnvironmentObjects>();
				// Every island's containers must be a subset of the drop containers available for
				// its island type.
				Assert.All(game.Container.Resolve<IslandsGenerator>().IslandManagers.Select(m => m.GetModel()), model =>
					Assert.Subset(environment.GetAvailableDropContainers(model.IslandType).ToHashSet(), model.Containers.Select(c => c.Container).ToHashSet()));
			}
		}

		[Fact]
		public void ANewGamePastTheTutorialStartsOnOneRaft()
		{
			using (var game = new GameScene())
			{
				game.Container.Resolve<TutorialManager>().SetDone();
				Die(game);
				// New game opens the boxes window. Its private _buttons array is read by
				// reflection, and the last button is clicked.
				Tap(Object.FindObjectOfType<RespawnWindowView>(), "_newGame");
				game.Frames(1);
				var boxes = (OpenButtonForBox[])typeof(BoxesWindowView).GetField("_buttons", BindingFlags.NonPublic | BindingFlags.Instance)
					.GetValue(Object.FindObjectOfType<BoxesWindowView>());
				boxes.Last().GetComponent<Button>().onClick.Invoke();
				// 90 frames let the new game load before the scene name is checked.
				game.Frames(90);
				Assert.Equal("Game", SceneManager.GetActiveScene().name);
				game.Frames(1);

				var floor = Object.FindObjectsOfType<ConstructionInstance>().Where(x => x.Element == "ThatchFoundation").ToList();
				// Nine foundation pieces at nine distinct positions means one raft with no doubled
				// pieces.
				Assert.Equal(9, floor.Count);
				Assert.Equal(9, floor.Select(x => x.transform.position).Distinct().Count());
			}
		}

		[Fact]
		public void ALockedChestOpensWithThePlanksOnTheBelt()
		{
			using (var game = new GameScene())
			{
				// All containers are emptied first. Five planks on belt cell 0 are then what the
				// locked chest's break button can use.
				game.Container.Resolve<ContainersFactory>().RemoveAllContainers();
				IStorage belt = game.Container.ResolveId<IStorage>("belt");
				game.Container.Resolve<ContainersFactory>().Cell(belt).Put(0, new ThingType("Plank"), 5);
				var chest = new GameObject("IslandChest");
				var component = chest.AddComponent<DropContainerComponent>();
				component.Uid = "IslandChest";
				component.Type = DropContainerManager.Container.ContainerType.StorageClose;
				var containers = game.Container.Resolve<DropContainerManager>();
				containers.CreateContainer(chest);
				// A chest of type StorageClose is registered and opened, which must show the
				// locked panel; breaking it must switch to the content panel.
				containers.OpenContainer(chest);

				var locked = game.Container.Resolve<UIDropContainerClosedPanel>();
				Assert.True(locked.gameObject.activeInHierarchy);
				Tap(locked, "_onBreak");
				game.Frames(1);
				Assert.True(game.Container.Resolve<UIDropContainerPanel>().gameObject.activeInHierarchy);
			}
		}

		[Fact]
		public void ACaughtFishGoesToTheBackpack()
		{
			using (var game = new GameScene())
			{
				IStorage belt = game.Container.ResolveId<IStorage>("belt");
				game.Container.Resolve<ContainersFactory>().Cell(belt).Put(0, new ThingType("Fishingrod"), 1);
				var selection = game.Container.Resolve<SelectionManager>();
				// The belt is registered with the selection before cell 0 is clicked, so the rod
				// becomes the selected item.
				selection.Register(belt);
				selection.OnClick(0, belt);
				game.Container.Resolve<Movement>().SetPosition(new Vector3(1f, 0f, 2f));
				var fishing = game.Container.Resolve<Survival.Activities.Fishing>();
				game.Frames(1);

				ActionTests.Press(game, ActionTests.Controls(game), 0);
				// Casts, waits up to 600 frames until the fishing activity reports a bite, then
				// presses again to reel in.
				for (var i = 0; i < 600 && !fishing.Check(); i++)
					game.Frames(1);
				ActionTests.Press(game, ActionTests.Controls(game), 0);

				// The fish must land in the backpack and never on the belt.
				Assert.Contains(game.Container.ResolveId<IStorage>("backpack").Cells, c => !c.IsEmpty() && c.Thing.Uid.Uid == "FishFresh");
				Assert.DoesNotContain(belt.Cells, c => !c.IsEmpty() && c.Thing.Uid.Uid == "FishFresh");
			}
		}
	}
}
