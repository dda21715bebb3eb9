/*
 * Tests the windows that spend coins or ad videos: backpack cells, crafting, the campfire, chest
 * and Christmas tree panels, and loot containers. Every test starts a fresh scene through Started
 * with 100 coins, so coin checks read as 100 minus a price or plus a reward. Station tests build a
 * foundation and a station at the origin and open the station with the OpenStation signal. They
 * fill inputs through the same backpack click-and-drag path the player uses, and ASecond lets the
 * panel refresh. The ad layer's static TestFailLoading flag makes videos fail to load and is reset
 * in finally, because it outlives the scene.
 */
using System.Linq;
using Acme.Gui.Controllers;
using AppodealAds.Unity.Api;
using Construct;
using Construct.Model;
using Containers;
using Containers.Controllers;
using DefaultNamespace;
using Dublons;
using Survival.Components;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DropContainerManager = Survival.Controllers.DropContainerManager;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class WindowJobTests
	{
		/// <summary>A new game: the new player with 100 coins, the HUD open.</summary>
		private static GameScene Started()
		{
			return new GameScene();
		}

		[Fact]
		public void CoinsBuyMoreBackpackCells()
		{
			using (var game = Started())
			{
				var windows = game.Container.Resolve<WindowsController>();
				IStorage backpack = game.Container.ResolveId<IStorage>("backpack");
				// The backpack starts with 20 cells.
				Assert.Equal(20, backpack.Cells.Length);

				windows.Window<BackpackManager, string>().Fire("InventoryInfoNEW");
				Tap(game.Container.Resolve<UIInventoryPanelExtendable>(), "_buyCells");
				var offer = game.Container.Resolve<UINotEnoughSpacePopup>();
				// The offer is for 5 cells. Accepting it closes the popup and gives 25 cells for
				// 50 coins: 100 − 50 = 50.
				Assert.Equal("Not enough space. Add 5 cells to your backpack?", offer.transform.Find("_description").GetComponent<Text>().text);
				Tap(offer, "_extendButton");

				Assert.False(offer.gameObject.activeSelf);
				Assert.Equal(25, backpack.Cells.Length);
				Assert.Equal(50, game.Container.Resolve<DublonsManager>().GetDublons());
			}
		}

		[Fact]
		public void ThePickupThatFindsNoSpaceOffersCellsAndGetsThem()
		{
			using (var game = Started())
			{
				game.Container.Resolve<ContainersFactory>().RemoveAllContainers();
				var inventory = game.Container.Resolve<StackContainer>();
				// 25 × 20 thatch is put in first so the planks find no space and the popup
				// appears.
				inventory.Put(new ThingType("Thatch"), 25 * 20);
				IStorage backpack = game.Container.ResolveId<IStorage>("backpack");

				// The pickup signal adds 3 planks. Ten frames let the no-space popup come up, and
				// extending must give 25 cells, all 3 planks and 50 coins left.
				game.Container.Resolve<AddItem>().Fire("Plank", 3);
				game.Frames(10);
				Tap(game.Container.Resolve<UINotEnoughSpacePopup>(), "_extendButton");

				Assert.Equal(25, backpack.Cells.Length);
				Assert.Equal(3, inventory.Count("Plank"));
				Assert.Equal(50, game.Container.Resolve<DublonsManager>().GetDublons());
			}
		}

		[Fact]
		public void TheCraftingWindowCraftsThePickedRecipe()
		{
			using (var game = Started())
			{
				var inventory = game.Container.Resolve<StackContainer>();
				inventory.Put(new ThingType("Thatch"), 4);
				var ropes = inventory.Count("Rope");
				var thatch = inventory.Count("Thatch");

				// Opening crafting with an empty argument must show the crafting view with Rope as
				// the first recipe.
				game.Container.Resolve<HudControlsManager>().OnCrafting(string.Empty);
				var recipes = game.Container.Resolve<UIRecipesPanel>();
				Assert.True(game.Container.Resolve<UICraftingView>().gameObject.activeSelf);
				var rope = recipes.transform.Find("_content").GetChild(0);
				Assert.Equal("Rope", rope.Find("_name").GetComponent<Text>().text);
				rope.GetComponent<UIRecipeSlot>().OnPointerClick(null);
				Tap(game.Container.Resolve<UICraftInfoPanel>(), "_craft");

				Assert.Equal(ropes + 1, inventory.Count("Rope"));
				// One rope costs two thatch, so ropes rise by 1 and thatch falls by 2.
				Assert.Equal(thatch - 2, inventory.Count("Thatch"));
			}
		}

		[Fact]
		public void TheCampfireCooksIsSpedUpByAVideoAndIsCollected()
		{
			using (var game = Started())
			{
				var inventory = game.Container.Resolve<StackContainer>();
				var fried = inventory.Count("FishFried");
				UIStationComponent campfire = BuildStation(game, "Campfire");

				game.Container.Resolve<OpenStation>().Fire(campfire);
				var panel = game.Container.Resolve<UIManufacturePanel>();
				Assert.Equal("Campfire", panel.transform.Find("_header").GetComponent<Text>().text);
				panel.transform.Find("_recipesWindow").GetComponentInChildren<UIRecipeSlot>().OnPointerClick(null);
				StationInstance station = game.Container.Resolve<StationManager>().Current;
				PutFromBackpack(game, "FishFresh", 1, station.StorageInput);
				ASecond();
				var processes = game.Container.Resolve<ProcessesManager>();
				// While cooking, the time estimate is positive, the output is empty and one
				// process slot is taken.
				Assert.True(station.Manufacture.Estimaged > 0);
				Assert.True(station.StorageOutput.Cells[0].IsEmpty());
				Assert.Equal(1, processes.GetCurrent());

				Tap(panel, "_speedUp");
				ASecond();
				// The video speed-up finishes the cook and frees the slot; collecting moves the
				// fried fish into the inventory and empties the output cell.
				Assert.Equal(0, processes.GetCurrent());
				Assert.Equal("FishFried", station.StorageOutput.Cells[0].Thing.Uid.Uid);
				Tap(panel, "_collect");

				Assert.Equal(fried + 1, inventory.Count("FishFried"));
				Assert.True(station.StorageOutput.Cells[0].IsEmpty());
			}
		}

		[Fact]
		public void TheChestsLockedCellsOpenForAVideoOrForCoins()
		{
			using (var game = Started())
			{
				game.Container.Resolve<OpenStation>().Fire(BuildStation(game, "Chest"));
				var panel = game.Container.Resolve<UIChestPanel>();
				StationInstance chest = game.Container.Resolve<StationManager>().Current;
				game.Frames(1);
				// Cell 1 is open from the start and cell 2 is locked.
				Assert.False(Lock(panel, 1).gameObject.activeSelf);
				Assert.True(Lock(panel, 2).gameObject.activeSelf);

				// The video is watched; the next one fails to load, so the lock asks for coins.
				Lock(panel, 2).GetComponent<Button>().onClick.Invoke();
				Appodeal.TestFailLoading = true;
				try
				{
					game.Frames(2);
					Assert.False(Lock(panel, 2).gameObject.activeSelf);
					// chest.Data at the cell's index set to 1 marks that cell as unlocked.
					Assert.Equal(1, chest.Data[2].Value);
					Lock(panel, 3).GetComponent<Button>().onClick.Invoke();
				}
				finally
				{
					Appodeal.TestFailLoading = false;
				}
				Assert.False(Lock(panel, 3).gameObject.activeSelf);
				Assert.Equal(1, chest.Data[3].Value);
				// Unlocking cell 3 with coins costs 50: 100 − 50 = 50.
				Assert.Equal(50, game.Container.Resolve<DublonsManager>().GetDublons());
			}
		}

		[Fact]
		public void TheChristmasTreeGivesGiftsAndCoinsForItsToys()
		{
			using (var game = Started())
			{
				var inventory = game.Container.Resolve<StackContainer>();
				var rope = inventory.Count("Rope");
				game.Container.Resolve<OpenStation>().Fire(BuildStation(game, "ChristmasTree"));
				var panel = game.Container.Resolve<UIChristmasPanel>();
				StationInstance tree = game.Container.Resolve<StationManager>().Current;
				// A star toy goes into input cell 0 and a red toy into input cell 1.
				PutFromBackpack(game, "ChristmasToyStar", 1, tree.StorageInput);
				PutFromBackpack(game, "ChristmasToyRed", 1, tree.StorageInput, 1);

				Tap(panel, "_collect");
				Assert.True(tree.StorageInput.Cells.All(c => c.IsEmpty()));
				// Collecting empties the input. gifts is the total quantity across the output
				// cells, and coins is the tree's "Dublons" value, between 50 and 149.
				var gifts = tree.StorageOutput.Cells.Sum(c => c.Quantity);
				var coins = (int)tree.Data.First(x => x.Key == "Dublons").Value;
				Assert.InRange(coins, 50, 149);
				// The second gift and the coins are opened by videos.
				Lock(panel, 0).GetComponent<Button>().onClick.Invoke();
				game.Frames(2);
				Lock(panel, 1).GetComponent<Button>().onClick.Invoke();
				game.Frames(2);
				Tap(panel, "_take");

				// All gifts are rope, so the rope count rises by gifts and the coins by the tree's
				// amount.
				Assert.Equal(rope + gifts, inventory.Count("Rope"));
				Assert.Equal(100 + coins, game.Container.Resolve<DublonsManager>().GetDublons());
				Assert.False(panel.gameObject.activeInHierarchy);
			}
		}

		[Fact]
		public void AnUnlockedGiftWithNoRoomWaitsInTheTree()
		{
			using (var game = Started())
			{
				var inventory = game.Container.Resolve<StackContainer>();
				UIStationComponent station = BuildStation(game, "ChristmasTree");
				game.Container.Resolve<OpenStation>().Fire(station);
				var panel = game.Container.Resolve<UIChristmasPanel>();
				StationInstance tree = game.Container.Resolve<StationManager>().Current;
				PutFromBackpack(game, "ChristmasToyStar", 1, tree.StorageInput);
				PutFromBackpack(game, "ChristmasToyRed", 1, tree.StorageInput, 1);
				Tap(panel, "_collect");
				var first = tree.StorageOutput.Cells[0].Quantity;
				var second = tree.StorageOutput.Cells[1].Quantity;
				// Only the lock over cell 1 is opened by a video.
				Lock(panel, 1).GetComponent<Button>().onClick.Invoke();
				game.Frames(2);
				// The backpack has room for the first gift only; the second waits for room.
				var rope = new ThingType("Rope");
				// Ropes are added one at a time until the inventory can no longer take first + 1.
				// Space for first remains, because the last add came just after there was room for
				// first + 1.
				while (inventory.IsEnoughSpace(rope, first + 1))
					inventory.Put(rope, 1);
				var ropes = inventory.Count("Rope");
				Tap(panel, "_take");
				// Take adds only the first gift; the second stays in the tree.
				Assert.Equal(ropes + first, inventory.Count("Rope"));

				// Removing second ropes makes room. After the reopen, the gifts window is still
				// showing, and taking the second gift brings the count back to ropes + first:
				// (ropes + first − second) + second.
				inventory.Remove(rope, second);
				game.Container.Resolve<OpenStation>().Fire(station);
				Assert.True(panel.transform.Find("_giftsWindow").gameObject.activeSelf);
				Tap(panel, "_take");
				Assert.Equal(ropes + first, inventory.Count("Rope"));
			}
		}

		[Fact]
		public void ALootContainerIsDoubledByAVideoAndTakenAll()
		{
			using (var game = Started())
			{
				var inventory = game.Container.Resolve<StackContainer>();
				var fish = inventory.Count("FishFresh");
				GameObject box = Loot(game, "SharkContainer", DropContainerManager.Container.ContainerType.StorageOpen);
				var panel = game.Container.Resolve<UIDropContainerPanel>();
				Assert.True(panel.gameObject.activeInHierarchy);

				// The video doubles the loot and hides its double button. Take all then brings 6
				// fish, closes the panel and removes the container component.
				Tap(panel, "_onDouble");
				game.Frames(1);
				Assert.False(panel.transform.Find("_onDouble").gameObject.activeSelf);
				Tap(panel, "_onTakeAll");
				game.Frames(1);

				Assert.Equal(fish + 6, inventory.Count("FishFresh"));
				Assert.False(panel.gameObject.activeInHierarchy);
				Assert.Null(box.GetComponent<DropContainerComponent>());

				// Opened again, its row keeps one description.
				Loot(game, "SharkContainer", DropContainerManager.Container.ContainerType.StorageOpen);
				Assert.Single(panel.GetComponentsInChildren<InteractableDescription.Views.ItemObjectFindDescription>());
			}
		}

		[Fact]
		public void ALootPoolSmallerThanItsDrawsGivesAllItHolds()
		{
			// Three draws are made from a pool of two entries. The draw runs on a task with a
			// 5-second wait, so a draw that never finishes fails the test instead of hanging it,
			// and the single result must be Plank.
			var crate = new DropContainerModel.ContainerOpened { MinCommon = 3, MaxCommon = 3, Items = new System.Collections.Generic.List<ItemEntry> { new ItemEntry { Uid = "Plank" }, new ItemEntry { Uid = "Trash" } } };
			var draw = System.Threading.Tasks.Task.Run(crate.GetEntries);
			Assert.True(draw.Wait(5000));
			Assert.Equal("Plank", Assert.Single(draw.Result).Uid);
		}

		[Fact]
		public void ALockedContainerIsBrokenByAVideoAndOpens()
		{
			using (var game = Started())
			{
				Loot(game, "SharkContainer", DropContainerManager.Container.ContainerType.StorageClose);
				var locked = game.Container.Resolve<UIDropContainerClosedPanel>();
				Assert.True(locked.gameObject.activeInHierarchy);

				// Breaking the lock with a video must hide the locked panel, show the content
				// panel and turn the current container into StorageOpen.
				Tap(locked, "_onBreak");
				game.Frames(1);

				Assert.False(locked.gameObject.activeInHierarchy);
				Assert.True(game.Container.Resolve<UIDropContainerPanel>().gameObject.activeInHierarchy);
				Assert.Equal(DropContainerManager.Container.ContainerType.StorageOpen, game.Container.Resolve<DropContainerManager>().Current.Type);
			}
		}

		[Fact]
		public void ALockedContainerStaysLockedWhenTheVideoFails()
		{
			// Set before the scene starts so the break video fails: the content panel stays hidden
			// and the container stays StorageClose.
			Appodeal.TestFailLoading = true;
			try
			{
				using (var game = Started())
				{
					Loot(game, "SharkContainer", DropContainerManager.Container.ContainerType.StorageClose);
					var locked = game.Container.Resolve<UIDropContainerClosedPanel>();

					Tap(locked, "_onBreak");
					game.Frames(1);

					Assert.False(game.Container.Resolve<UIDropContainerPanel>().gameObject.activeInHierarchy);
					Assert.Equal(DropContainerManager.Container.ContainerType.StorageClose, game.Container.Resolve<DropContainerManager>().Current.Type);
				}
			}
			finally
			{
				Appodeal.TestFailLoading = false;
			}
		}

		[Fact]
		public void TheCoinChestPaysThreeCoinsForAVideo()
		{
			using (var game = Started())
			{
				// A Dublon-type box shows the coin chest view.
				GameObject chest = Loot(game, "Box", DropContainerManager.Container.ContainerType.Dublon);
				var view = game.Container.Resolve<UIDublonChestOpenView>();
				Assert.True(view.gameObject.activeSelf);

				Tap(view, "_video");
				game.Frames(1);

				// The video pays 3 coins (100 + 3 = 103), closes the view and removes the
				// container component.
				Assert.Equal(103, game.Container.Resolve<DublonsManager>().GetDublons());
				Assert.False(view.gameObject.activeSelf);
				Assert.Null(chest.GetComponent<DropContainerComponent>());
			}
		}

		/// <summary>
		/// A loot container in the world, opened as the HUD's pick-up action opens it.
		/// </summary>
		private static GameObject Loot(GameScene game, string uid, DropContainerManager.Container.ContainerType type)
		{
			var go = new GameObject(uid);
			var component = go.AddComponent<DropContainerComponent>();
			component.Uid = uid;
			component.Type = type;
			var containers = game.Container.Resolve<DropContainerManager>();
			// The container is registered before it is opened, since OpenContainer acts on a
			// container the manager already knows.
			containers.CreateContainer(go);
			containers.OpenContainer(go);
			return go;
		}

		/// <summary>
		/// The station panel's lock button over its cell (the template "_lock" left aside).
		/// </summary>
		private static UIVideoButton Lock(UIStationPanel panel, int cell)
		{
			// Inactive buttons are included, so unlocked cells keep their place and the index
			// counts cells. The button named _lock is left out.
			return panel.GetComponentsInChildren<UIVideoButton>(true).Where(x => x.name != "_lock").ElementAt(cell);
		}

		/// <summary>
		/// A floor piece and the station on it; the station's piece as the world raycast finds it.
		/// </summary>
		private static UIStationComponent BuildStation(GameScene game, string station)
		{
			var builder = game.Container.Resolve<Builder>();
			var constructions = game.Container.Resolve<Constructions>();
			// The floor piece and the station are both placed at the origin, and the frame lets
			// them register.
			builder.Create(constructions.Find("ThatchFoundation"), Air.Ground, Vector3.zero, Quaternion.identity);
			ConstructionInstance piece = builder.Create(constructions.Find(station), Air.Center, Vector3.zero, Quaternion.identity);
			game.Frames(1);
			return piece.GetComponent<UIStationComponent>();
		}

		/// <summary>
		/// Puts the things into a free backpack cell, taps it, then drags it onto the storage's cell.
		/// </summary>
		private static void PutFromBackpack(GameScene game, string thing, int count, IStorage storage, int cell = 0)
		{
			var selection = game.Container.Resolve<SelectionManager>();
			IStorage backpack = game.Container.ResolveId<IStorage>("backpack");
			// Same path as Cook: the first empty backpack cell is filled, clicked and dragged onto
			// the given storage cell, which is 0 by default.
			var index = System.Array.FindIndex(backpack.Cells, c => c.IsEmpty());
			game.Container.Resolve<ContainersFactory>().Cell(backpack).Put(index, new ThingType(thing), count);
			selection.OnClick(index, backpack);
			selection.OnDrag(cell, storage);
		}

		/// <summary>
		/// A second and a half passes, then a frame: the station panel refreshes its station about once a second.
		/// </summary>
		private static void ASecond()
		{
			Engine.Frame(1.5f);
			Engine.Frame();
		}
	}
}
