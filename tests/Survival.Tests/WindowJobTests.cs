using Acme.Gui.Controllers;
using Containers;
using Construct;
using Construct.Model;
using Containers.Controllers;
using Survival.Components;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Dublons;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Windows.Panels;
using Things.Models;
using Survival.Views.UIView;
using Survival.Windows;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
	public class WindowJobTests
	{
		/// <summary>
		/// A game restarted after its first start: the new player with 100 coins, the HUD up.
		/// </summary>
		private static GameScene Started()
		{
			string folder;
			using (var first = new GameScene())
			{
				first.Frames(1);
				Application.Quit();
				first.Frames(1);
				folder = first.SaveFolder;
			}
			var game = new GameScene(folder);
			game.Frames(1);
			return game;
		}

		[Fact]
		public void CoinsBuyMoreBackpackCells()
		{
			using (var game = Started())
			{
				var windows = game.Container.Resolve<WindowsController>();
				IStorage backpack = game.Container.ResolveId<IStorage>("backpack");
				Assert.Equal(20, backpack.Cells.Length);

				windows.Window<BackpackManager, string>().Fire("InventoryInfoNEW");
				Tap(game.Container.Resolve<UIInventoryPanelExtendable>(), "_buyCells");
				var offer = game.Container.Resolve<UINotEnoughSpacePopup>();
				Assert.True(offer.gameObject.activeSelf);
				Tap(offer, "_extendButton");

				Assert.False(offer.gameObject.activeSelf);
				Assert.Equal(25, backpack.Cells.Length);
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
				var rope = inventory.Count("Rope");
				var thatch = inventory.Count("Thatch");

				game.Container.Resolve<HudControlsManager>().OnCrafting(string.Empty);
				var recipes = game.Container.Resolve<UIRecipesPanel>();
				Assert.True(game.Container.Resolve<UICraftingView>().gameObject.activeSelf);
				recipes.transform.Find("_content").GetChild(0).GetComponent<UIRecipeSlot>().OnPointerClick(null);
				Tap(game.Container.Resolve<UICraftInfoPanel>(), "_craft");

				Assert.Equal(rope + 1, inventory.Count("Rope"));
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
				Assert.True(panel.gameObject.activeInHierarchy);
				panel.transform.Find("_recipesWindow").GetComponentInChildren<UIRecipeSlot>().OnPointerClick(null);
				StationInstance station = game.Container.Resolve<StationManager>().Current;
				PutFromBackpack(game, "FishFresh", 1, station.StorageInput);
				ASecond();
				Assert.True(station.Manufacture.Estimaged > 0);
				Assert.True(station.StorageOutput.Cells[0].IsEmpty());

				Tap(panel, "_speedUp");
				ASecond();
				Assert.Equal("FishFried", station.StorageOutput.Cells[0].Thing.Uid.Uid);
				Tap(panel, "_collect");

				Assert.Equal(fried + 1, inventory.Count("FishFried"));
				Assert.True(station.StorageOutput.Cells[0].IsEmpty());
			}
		}

		/// <summary>
		/// A floor piece and the station on it; the station's piece as the world raycast finds it.
		/// </summary>
		private static UIStationComponent BuildStation(GameScene game, string station)
		{
			var builder = game.Container.Resolve<Builder>();
			var constructions = game.Container.Resolve<Constructions>();
			builder.Create(constructions.Find("ThatchFoundation"), Air.Ground, Vector3.zero, Quaternion.identity);
			ConstructionInstance piece = builder.Create(constructions.Find(station), Air.Center, Vector3.zero, Quaternion.identity);
			game.Frames(1);
			return piece.GetComponent<UIStationComponent>();
		}

		/// <summary>
		/// Puts the things into a free backpack cell, taps it, then drags it onto the storage's first cell.
		/// </summary>
		private static void PutFromBackpack(GameScene game, string thing, int count, IStorage storage)
		{
			var selection = game.Container.Resolve<SelectionManager>();
			IStorage backpack = game.Container.ResolveId<IStorage>("backpack");
			var index = System.Array.FindIndex(backpack.Cells, c => c.IsEmpty());
			game.Container.Resolve<ContainersFactory>().Cell(backpack).Put(index, new ThingType(thing), count);
			selection.OnClick(index, backpack);
			selection.OnDrag(0, storage);
		}

		/// <summary>
		/// A second and a half passes, then a frame: the station panel refreshes its station about once a second.
		/// </summary>
		private static void ASecond()
		{
			Engine.Frame(1.5f);
			Engine.Frame();
		}

		private static void Tap(Component view, string button)
		{
			view.transform.Find(button).GetComponent<Button>().onClick.Invoke();
		}
	}
}
