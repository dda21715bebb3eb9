/*
 * Checks models inside a running scene: inventory capacity and overflow, combining and splitting
 * stacks, equipment slots, building and saving the raft, a campfire station, player saves, hunger,
 * quests and markers. EmptyInventory starts a scene and then clears the containers, so counts
 * start at zero. Save tests write in one GameScene, then open a second on its SaveFolder and read
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Construct;
using Construct.Model;
using Containers;
using Containers.Controllers;
using DefaultNamespace.Markers;
using Markers.Models;
using Markers.Signals;
using Quests;
using Quests.Signals;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Views.Other;
using Survival.Views.Panels;
using Survival.Widgets;
using Things.Models;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
	public class ModelTests
	{
		/// <summary>
		/// The game after its start (the new player's items given), with the player's storages emptied.
		/// </summary>
		private static GameScene EmptyInventory()
		{
			var game = new GameScene();
			// Two frames let the start items arrive before clearing; clearing sooner could let
			// them land afterwards.
			game.Frames(2);
			game.Container.Resolve<ContainersFactory>().RemoveAllContainers();
			// The caller owns and disposes the scene.
			return game;
		}

		[Fact]
		public void FullInventoryRefusesItemsAndKeepsWhatItHas()
		{
			using (var game = EmptyInventory())
			{
				var inventory = game.Container.Resolve<StackContainer>();
				var plank = new ThingType("Plank");
				// 500 planks fill every backpack cell at the stack size of 20, 25 cells in all.
				Assert.True(inventory.Put(plank, 25 * 20));

				Assert.False(inventory.IsEnoughSpace(plank, 1));
				// A refused Put leaves what is stored unchanged.
				Assert.False(inventory.Put(new ThingType("Thatch"), 1));
				Assert.Equal(500, inventory.Count("Plank"));
				Assert.All(game.Container.ResolveId<IStorage>("backpack").Cells, c => Assert.Equal(20, c.Quantity));
			}
		}

		[Fact]
		public void PickedItemsGoToTheInventoryAndOverflowOpensThePopup()
		{
			using (var game = EmptyInventory())
			{
				var inventory = game.Container.Resolve<StackContainer>();
				var messages = new List<int>();
				game.Container.Resolve<AddItemMessage>().Listen((thing, count) => messages.Add(count));
				var addItem = game.Container.Resolve<AddItem>();
				var popup = game.Container.Resolve<Survival.Views.UIView.UINotEnoughSpacePopup>();

				addItem.Fire("Plank", 3);
				Assert.Equal(3, inventory.Count("Plank"));
				// AddItemMessage reports the count actually added.
				Assert.Equal(new[] { 3 }, messages);

				// 3 planks take one cell and 480 thatch the other 24, so only 17 of the next 20
				// planks fit: planks reach 20 and the overflow opens the popup within 10 frames.
				inventory.Put(new ThingType("Thatch"), 25 * 20 - 20);
				addItem.Fire("Plank", 20);
				Assert.Equal(20, inventory.Count("Plank"));
				game.Frames(10);

				Assert.True(popup.isActiveAndEnabled);
			}
		}

		[Fact]
		public void DroppedStacksCombineUpToStackSizeOrSwap()
		{
			using (var game = EmptyInventory())
			{
				var factory = game.Container.Resolve<ContainersFactory>();
				CellContainer backpack = factory.Cell(game.Container.ResolveId<IStorage>("backpack"));
				CellContainer belt = factory.Cell(game.Container.ResolveId<IStorage>("belt"));
				backpack.Put(0, new ThingType("Plank"), 15);
				backpack.Put(1, new ThingType("Plank"), 10);
				belt.Put(0, new ThingType("Hook"), 1);

				// Dropping cell 1's 10 planks on cell 0's 15 fills cell 0 to 20 and leaves 5
				// behind.
				backpack.SwapOrCombine(0, backpack.Storage.Cells[1], backpack);
				Assert.Equal(20, backpack.Storage.Cells[0].Quantity);
				Assert.Equal(5, backpack.Storage.Cells[1].Quantity);

				// Different things swap: the belt's hook goes to backpack cell 1 and the 5 planks
				// to the belt.
				belt.SwapOrCombine(0, backpack.Storage.Cells[1], backpack);
				Assert.Equal("Plank", belt.Storage.Cells[0].Thing.Uid.Uid);
				Assert.Equal(5, belt.Storage.Cells[0].Quantity);
				Assert.Equal("Hook", backpack.Storage.Cells[1].Thing.Uid.Uid);
			}
		}

		[Fact]
		public void ACraftedStrawHatIsWornFromItsSlotOrTheFigureButRefusedOnThePants()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				IStorage equipment = game.Container.ResolveId<IStorage>("equipment");
				// slot(index) gives the equipment cell display at that index in the info panel's
				// right column.
				Func<UIInventoryInfoPanelNEW, GameObject> slot(int index) =>
					panel => panel.transform.Find("_itemsRight").GetComponent<UIDragContainerDisplay>().Cells[index].gameObject;
				DataJobTests.Craft(game, "StrawHat");

				// Slot 2 refuses the hat and equipment cell 2 stays empty; slot 0 takes it out of
				// the backpack.
				DataJobTests.DragFromBackpack(game, "StrawHat", slot(2));
				Assert.True(equipment.Cells[2].IsEmpty());
				DataJobTests.DragFromBackpack(game, "StrawHat", slot(0));
				Assert.Equal("StrawHat", equipment.Cells[0].Thing.Uid.Uid);
				Assert.Equal(0, game.Container.Resolve<StackContainer>().Count("StrawHat"));

				// A second hat dropped on the character's figure takes the first one's place.
				DataJobTests.Craft(game, "StrawHat");
				// Dropped on the figure, the second hat takes slot 0 and the first returns to the
				// backpack, leaving one there.
				DataJobTests.DragFromBackpack(game, "StrawHat", panel => panel.GetComponentInChildren<ClothDragRelease>().gameObject);
				Assert.Equal("StrawHat", equipment.Cells[0].Thing.Uid.Uid);
				Assert.Equal(1, game.Container.Resolve<StackContainer>().Count("StrawHat"));
			}
		}

		[Fact]
		public void SelectedStackIsSplitThenDraggedOntoAnother()
		{
			using (var game = EmptyInventory())
			{
				var selection = game.Container.Resolve<SelectionManager>();
				IStorage backpack = game.Container.ResolveId<IStorage>("backpack");
				selection.Register(backpack);
				game.Container.Resolve<ContainersFactory>().Cell(backpack).Put(0, new ThingType("Plank"), 5);

				selection.OnClick(0, backpack);
				selection.OnSplit();
				// Splitting 5 keeps 3 in the selected cell and moves 2 to another.
				Assert.Equal(3, backpack.Cells[0].Quantity);
				// The emptied inventory leaves the split-off half as the only other filled cell.
				Assert.Equal(2, System.Array.Find(backpack.Cells, c => c != backpack.Cells[0] && !c.IsEmpty()).Quantity);

				selection.OnClick(0, backpack);
				// Dragging cell 0 onto cell 19 leaves all 5 planks there and cell 0 empty.
				selection.OnDrag(19, backpack);
				Assert.Equal(5, backpack.Cells[19].Quantity);
				Assert.True(backpack.Cells[0].IsEmpty());
			}
		}

		[Fact]
		public void RaftIsSavedAndLoadedBack()
		{
			string folder;
			using (var game = new GameScene())
			{
				folder = game.SaveFolder;
				var builder = game.Container.Resolve<Builder>();
				var foundation = game.Container.Resolve<Constructions>().Find("ThatchFoundation");
				// Foundations at x = 0, 1 and 2 give a raft length of 3; the campfire sits on the
				// center layer at x = 1.
				for (var x = 0; x < 3; x++)
					builder.Create(foundation, Air.Ground, new Vector3(x, 0, 0), Quaternion.identity);
				builder.Create(game.Container.Resolve<Constructions>().Find("Campfire"), Air.Center, new Vector3(1, 0, 0), Quaternion.identity);
				// Save runs before dispose; the second scene must call Load itself.
				builder.Save();
			}
			using (var game = new GameScene(folder))
			{
				var builder = game.Container.Resolve<Builder>();
				builder.Load();

				Assert.True(builder.IsBuild("ThatchFoundation", 3));
				Assert.True(builder.IsItemAlreadyBuilded("Campfire"));
				Assert.Equal(3f, builder.GetRaftLengthByCoordX());
				// The occupied center section at x = 1 is not returned as free.
				Assert.NotEqual(new Vector3(1, 0, 0), builder.GetFreeSectionAir(Air.Ground, Air.Center));
			}
		}

		[Fact]
		public void CampfireOnTheRaftFriesFishOverTime()
		{
			using (var game = new GameScene())
			{
				game.Frames(2);
				var builder = game.Container.Resolve<Builder>();
				var constructions = game.Container.Resolve<Constructions>();
				builder.Create(constructions.Find("ThatchFoundation"), Air.Ground, Vector3.zero, Quaternion.identity);
				ConstructionInstance campfire = builder.Create(constructions.Find("Campfire"), Air.Center, Vector3.zero, Quaternion.identity);
				Assert.NotNull(campfire);
				game.Frames(1);
				// The station is found by "S" followed by the construction's Uid.
				StationInstance station = game.Container.Resolve<StationManager>().FindInstance("S" + campfire.Uid);
				Assert.NotNull(station);
				Assert.Equal("Manufacture", station.Kind);

				// Recipe 0 with 2 fresh fish: a refresh at 1000 starts one with an estimate of
				// 180, and a refresh at 1000 + 180 finishes it, giving one fried fish, one fresh
				// left and the next estimate of 180.
				station.SetRecipe(0);
				game.Container.Resolve<ContainersFactory>().Cell(station.StorageInput).Put(0, new ThingType("FishFresh"), 2);
				station.Refresh(1000);
				Assert.Equal(180, station.Manufacture.Estimaged);
				station.Refresh(1000 + 180);

				Assert.Equal("FishFried", station.StorageOutput.Cells[0].Thing.Uid.Uid);
				Assert.Equal(1, station.StorageInput.Cells[0].Quantity);
				Assert.Equal(180, station.Manufacture.Estimaged);
			}
		}

		[Fact]
		public void PlayerItemsAreSavedAndLoadedBack()
		{
			string folder;
			using (var game = new GameScene())
			{
				folder = game.SaveFolder;
				game.Container.Resolve<StackContainer>().Put(new ThingType("FishFresh"), 3);
				// The entry is looked up by a cell name plus a chest id; its Value is set on the
				// returned entry and must come back after reload.
				game.Container.Resolve<ContainersFactory>().Entry("Cell2" + "chest1", new LongEntry { Key = "Cell2" }).Value = 1;
				game.Container.Resolve<PlayerManager>().Save();
			}
			using (var game = new GameScene(folder))
			{
				Assert.False(game.Container.Resolve<PlayerManager>().IsNewPlayer);
				Assert.Equal(3, game.Container.Resolve<StackContainer>().Count("FishFresh"));
				LongEntry entry = game.Container.Resolve<ContainersFactory>().Entry("Cell2" + "chest1", new LongEntry { Key = "Cell2" });
				Assert.Equal("Cell2", entry.Key);
				Assert.Equal(1, entry.Value);
			}
		}

		[Fact]
		public void HungerDecaysAndEatingRestoresIt()
		{
			using (var game = EmptyInventory())
			{
				var status = game.Container.Resolve<PlayerStatus>();
				// One Engine.Frame of 60 takes hunger down to 90.
				Engine.Frame(60f);
				Assert.Equal(90, status.Hunger.Value);

				var inventory = game.Container.Resolve<StackContainer>();
				inventory.Put(new ThingType("FishFried"), 1);
				// The fish may land on the belt or in the backpack, so both are searched in that
				// order.
				var fish = new[] { "belt", "backpack" }.SelectMany(id => game.Container.ResolveId<IStorage>(id).Cells).First(c => !c.IsEmpty() && c.Thing.Uid.Uid == "FishFried");
				game.Container.Resolve<Survival.Windows.Consumator>().Consume(fish);

				// A fried fish adds 30, as 50 to 80 in GameTests shows, so 90 + 30 stops at 100.
				Assert.Equal(100, status.Hunger.Value);
				Assert.Equal(0, inventory.Count("FishFried"));
			}
		}

		[Fact]
		public void QuestIsDoneWhenItsGoalIsReached()
		{
			using (var game = new GameScene())
			{
				var done = new List<string>();
				var signals = game.Container.Resolve<QuestSignals>();
				signals.Done.Listen(done.Add);
				// Awake starts Tutorial01; collecting 3 resources then meets its goal, firing Done
				// once and removing it from Started.
				signals.Awake.Fire("Tutorial01");
				var quests = game.Container.Resolve<QuestManager>();
				Assert.Contains(quests.Started, q => q.Uid == "Tutorial01");

				game.Container.Resolve<StatisticsAdd>().Fire("resource.collected.all", 3);

				Assert.Equal(new[] { "Tutorial01" }, done);
				Assert.Empty(quests.Started);
			}
		}

		[Fact]
		public void ShownMarkerChangesItsSprite()
		{
			using (var game = new GameScene())
			{
				// A marker with uid Island1 is registered through ListenMarker so that
				// ChangeMarker can find it by that uid.
				var marker = new Marker("Island1", null, Vector3.zero, Color.white, Color.white, () => { }, 0.5f);
				game.Container.Resolve<ListenMarker>().Fire(marker);

				game.Container.Resolve<HudMarkerManager>().ChangeMarker("Island1", "island_marker");

				// ChangeMarker stores the new sprite name in the marker's NewRomb.
				Assert.Equal("island_marker", marker.NewRomb);
			}
		}
	}
}
