/*
 * Covers the islands offered after the tutorial: sailing to one, looting its boxes, returning to
 * the raft, the tutorial's island quests, the no-boat popup and unmet requirements. Islands brings
 * a scene past the tutorial so the start islands are made, optionally building a boat; TapIcon and
 * Loot act through HUD markers that TapTests.TapIcon picks by Uid. After each tap the tests run
 * frames so fades and spawns finish, then check which window is shown, where the player is and
 * what the IslandsGenerator and enemy factory hold.
 */
using System.Linq;
using Acme.Gui.Controllers;
using Construct;
using Construct.Model;
using Containers.Controllers;
using DefaultNamespace.Markers;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Quests;
using Quests.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.Views;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class IslandTests
	{
		/// <summary>
		/// A player past the tutorial, with the HUD open (the bottom window): Tutorial08 done makes
		/// the start islands, each with its marker.
		/// </summary>
		internal static IslandsGenerator Islands(GameScene game, bool boat)
		{
			// The HUD window is opened only when no window is open, so a scene whose HUD is
			// already up doesn't get a second one.
			var windows = game.Container.Resolve<WindowsController>();
			if (windows.OpenWindows() == 0)
				windows.Window<HudPanelManager>().Fire();
			// One frame lets the HUD come up before the tutorial is marked done.
			game.Frames(1);
			game.Container.Resolve<TutorialManager>().SetDone();
			// Marking Tutorial08 done is what makes the start islands.
			game.Container.Resolve<QuestSignals>().Done.Fire("Tutorial08");
			if (boat)
				game.Container.Resolve<Builder>().Create(game.Container.Resolve<Constructions>().Find("Boat"), Air.Ground, new Vector3(3f, 0f, 0f), Quaternion.identity);
			return game.Container.Resolve<IslandsGenerator>();
		}

		private static void TapIcon(GameScene game, IslandManager island)
		{
			// An island's marker carries the island model's id as its Uid.
			TapTests.TapIcon(game, m => m.Uid == island.GetModel().id);
		}

		/// <summary>
		/// A loot box's marker opens it (a chest is broken open by a video); all is taken. A coin chest's
		/// coins are taken for a video.
		/// </summary>
		private static void Loot(GameScene game, DropContainerComponent box)
		{
			// A box's marker carries the box GameObject's instance id as a string.
			TapTests.TapIcon(game, m => m.Uid == box.gameObject.GetInstanceID().ToString());
			// A coin chest is opened by its video button and nothing else is taken from it.
			if (Shown(game.Container.Resolve<UIDublonChestOpenView>()))
			{
				Tap(game.Container.Resolve<UIDublonChestOpenView>(), "_video");
				game.Frames(2);
				return;
			}
			var chest = game.Container.Resolve<UIDropContainerClosedPanel>();
			// A closed chest is broken first; 60 frames let it open before take-all is pressed.
			if (Shown(chest))
			{
				Tap(chest, "_onBreak");
				game.Frames(60);
			}
			Tap(game.Container.Resolve<UIDropContainerPanel>(), "_onTakeAll");
			game.Frames(1);
		}

		private static bool Shown(Component view)
		{
			// activeInHierarchy also counts inactive parents, so a view under a hidden parent
			// reads as not shown.
			return view.gameObject.activeInHierarchy;
		}

		[Fact]
		public void TappedIslandIsSailedToLootedAndLeftByTheReturnBoat()
		{
			using (var game = new GameScene())
			{
				IslandsGenerator generator = Islands(game, true);
				// Four start islands are made; the first one is sailed to.
				Assert.Equal(4, generator.IslandManagers.Count);
				IslandManager island = generator.IslandManagers[0];
				IslandModel model = island.GetModel();
				var movement = game.Container.Resolve<MovementController>();
				var fabric = game.Container.Resolve<EnemyFabric>();
				var markers = game.Container.Resolve<HudMarkerManager>();

				TapIcon(game, island);
				var offer = game.Container.Resolve<SwimToIslandWindow>();
				Assert.True(Shown(offer));
				// The offer's description is SHOAL or CONTAINER ISLAND followed by a number.
				Assert.Matches("^(SHOAL|CONTAINER ISLAND) [0-9]+$", offer.transform.Find("_description").GetComponent<Text>().text);
				Tap(offer, "_ok");
				Assert.False(Shown(offer));
				// 60 * 4 frames into the trip the trip window is shown and the player is still
				// over 100 units from the island.
				game.Frames(60 * 4);
				var trip = game.Container.Resolve<SwimIslandWindow>();
				Assert.True(Shown(trip));
				Assert.True(Vector3.Distance(movement.GetPosition(), model.Position) > 100f);

				// Speeding up (a rewarded video) ends the trip; after the fade the player is on the island.
				Tap(trip, "_video");
				// Two seconds of frames cover the fade; by then the player is within 30 units and
				// the island's enemies and boxes have spawned.
				game.Frames(60 * 2);
				Assert.False(Shown(trip));
				Assert.True(Vector3.Distance(movement.GetPosition(), model.Position) < 30f);
				// Every enemy manager except the shark's stands for one of the model's enemies.
				Assert.Equal(model.Enemies.Count, fabric.GetManagers().Values.Count(m => m.GetTruncateUid != "Shark"));
				var spawning = game.Container.Resolve<SpawingObjectsManagerForIsland>();
				Assert.Equal(model.Containers.Count, spawning.GetGeneratedCountContainers());

				// A resource's marker (about two of three places have one) picks it up.
				PickableComponent resource = Object.FindObjectsOfType<PickableComponent>()
					.FirstOrDefault(p => markers.Markers.Any(m => m.Uid == p.GetInstanceID().ToString()));
				// Not every island has a resource with a marker, so the pick-up is checked only
				// when one is found.
				if (resource != null)
				{
					// A FloatingPlank gives a Plank; any other resource gives Thatch.
					string item = resource.Uid == "FloatingPlank" ? "Plank" : "Thatch";
					var inventory = game.Container.Resolve<StackContainer>();
					int had = inventory.Count(item);
					TapTests.TapIcon(game, m => m.Uid == resource.GetInstanceID().ToString());
					game.Frames(1);
					Assert.Equal(had + 1, inventory.Count(item));
					// Assert.False on a Unity object passes once it is destroyed, since Unity's
					// bool conversion treats destroyed objects as false.
					Assert.False(resource);
				}

				// The last box, then the first, are looted through their markers: each leaves the island.
				DropContainerComponent[] boxes = Object.FindObjectsOfType<EnvironmentModel>()
					.Single(e => e.transform.position == model.Position).GetComponentsInChildren<DropContainerComponent>();
				// The boxes under the island's EnvironmentModel, matched by position, are taken to
				// follow model.Containers' order, so looting the last and first boxes should
				// remove those two entries.
				var looted = new[] { model.Containers.Last(), model.Containers.First() };
				Loot(game, boxes.Last());
				Loot(game, boxes.First());
				// Each looted box leaves the model: two fewer containers, and neither looted entry
				// is left.
				Assert.Equal(boxes.Length - 2, model.Containers.Count);
				Assert.Empty(looted.Intersect(model.Containers));

				// The return marker is found by its SupportUid, not its Uid.
				TapTests.TapIcon(game, m => m.SupportUid == "ReturnRaft");
				var back = game.Container.Resolve<UIBackToRaftPopup>();
				Assert.True(Shown(back));
				Tap(back, "_ok");
				Assert.False(Shown(back));
				game.Frames(90);
				// 90 frames bring the player back within 10 units of the origin, where the raft
				// is.
				Assert.True(movement.GetPosition().magnitude < 10f);
				// The visited island is replaced, so there are still four; the newest is not yet
				// available and only the shark remains.
				Assert.DoesNotContain(island, generator.IslandManagers);
				Assert.Equal(4, generator.IslandManagers.Count);
				Assert.False(generator.IslandManagers.Last().GetModel().Available);
				Assert.Equal(new[] { "Shark" }, fabric.GetManagers().Values.Select(m => m.GetTruncateUid));
			}
		}

		[Fact]
		public void TheTutorialsIslandQuestMakesOneIslandWithThreeBoxes()
		{
			using (var game = new GameScene())
			{
				var start = game.Container.Resolve<Survival.Signals.TutorialQuestStart>();
				// The new-island quest and then the island-zombie quest leave one island with
				// three boxes and one enemy.
				start.Fire("Tutorial35_NewIsland");
				start.Fire("Tutorial36_IslandZombie");

				var island = game.Container.Resolve<IslandsGenerator>().IslandManagers.Single().GetModel();
				Assert.Equal(3, island.Containers.Count);
				Assert.Single(island.Enemies);
			}
		}

		[Fact]
		public void TheReturnToRaftQuestStartedOnTheRaftRemovesTheTutorialIslandForGood()
		{
			using (var game = new GameScene())
			{
				var start = game.Container.Resolve<Survival.Signals.TutorialQuestStart>();
				start.Fire("Tutorial35_NewIsland");
				// ReturnToRaft started on the raft removes the tutorial island from the generator
				// and from the models saved under ISLANDS_SAVE_KEY.
				start.Fire("Tutorial38_ReturnToRaft");
				Assert.Empty(game.Container.Resolve<IslandsGenerator>().IslandManagers);
				Assert.Empty(game.Container.Resolve<Acme.Cloud.DataService.Interfaces.IDataService>().GetObject<IslandsGenerator.IslandModels>(IslandsGenerator.ISLANDS_SAVE_KEY).Models);
			}
		}

		[Fact]
		public void WithoutABoatTheIslandOffersToBuildOne()
		{
			using (var game = new GameScene())
			{
				IslandsGenerator generator = Islands(game, false);
				// Without a boat, tapping the first island shows NoBoatWindow, not the swim offer.
				TapIcon(game, generator.IslandManagers[0]);

				var popup = game.Container.Resolve<NoBoatWindow>();
				Assert.True(Shown(popup));
				Assert.False(Shown(game.Container.Resolve<SwimToIslandWindow>()));

				// Its button leads to crafting the boat.
				Tap(popup, "_ok");
				Assert.False(Shown(popup));
				Assert.True(Shown(game.Container.Resolve<UICraftingView>()));
			}
		}

		[Fact]
		public void UnmetRequirementIsShownUntilThePlayerHasIt()
		{
			using (var game = new GameScene())
			{
				IslandManager island = Islands(game, true).IslandManagers[2];
				// The island at index 2 has the uid 1.3, the one whose condition is tested.
				Assert.Equal("1.3", island.GetModel().Index.GetUid());
				// Two of the start kit's three ropes go into a fishing rod.
				DataJobTests.Craft(game, "Fishingrod");

				// With only one of the three start ropes left, the condition is unmet and its view
				// is shown instead of the swim offer.
				TapIcon(game, island);
				var conditions = game.Container.Resolve<IslandConditionsView>();
				Assert.True(Shown(conditions));
				Assert.False(Shown(game.Container.Resolve<SwimToIslandWindow>()));
				Tap(conditions, "_close");
				// One frame lets the close take effect.
				game.Frames(1);
				Assert.False(Shown(conditions));

				// Two more ropes make three, and tapping the island again shows the swim offer.
				game.Container.Resolve<StackContainer>().Put(new ThingType("Rope"), 2);
				TapIcon(game, island);
				Assert.True(Shown(game.Container.Resolve<SwimToIslandWindow>()));
			}
		}
	}
}
