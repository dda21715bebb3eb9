/*
 * Drives the game through its HUD inside a GameScene. Helpers craft a recipe, drag a backpack item
 * onto the character panel, use a belt item aimed at a point, and sail to a start island that
 * matches a predicate. The tests chain these helpers: Craft tops up the ingredients, and
 * UseFromBelt falls back to DragFromBackpack when the item is not yet on the belt. Every helper
 * resolves its views from game.Container at the moment of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Localization.Controllers;
using Construct;
using Construct.Model;
using Containers;
using Containers.Controllers;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Dublons;
using Quests;
using Quests.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.UIView;
using Survival.Widgets;
using Things.Models;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class DataJobTests
	{
		/// <summary>
		/// The recipe crafted through the HUD's crafting button, the recipe's slot and the craft button;
		/// what the player lacks of its ingredients is put in the backpack first (what the hook brings in).
		/// </summary>
		internal static void Craft(GameScene game, string uid)
		{
			var inventory = game.Container.Resolve<StackContainer>();
			// Each ingredient is topped up only to the recipe's amount; for example, needing 3
			// Plank while holding 1 puts 2. Single throws unless exactly one recipe has this uid.
			foreach (var ingredient in game.Container.Resolve<Items>().Recipes.Single(r => r.Uid == uid).Consume)
				if (inventory.Count(ingredient.Thing.Uid) < ingredient.Amount)
					inventory.Put(ingredient.Thing, ingredient.Amount - inventory.Count(ingredient.Thing.Uid));
			Tap(game.Container.Resolve<UIHudControlsPanel>(), "_craftingButton");
			string name = game.Container.Resolve<LocalizationManager>().Get(uid, "Name");
			// The slot is matched by its displayed name, so the localized name of uid must equal
			// exactly one slot's _name text.
			game.Container.Resolve<UIRecipesPanel>().GetComponentsInChildren<UIRecipeSlot>()
				.Single(s => s.transform.Find("_name").GetComponent<Text>().text == name).OnPointerClick(null);
			Tap(game.Container.Resolve<UICraftInfoPanel>(), "_craft");
			Tap(game.Container.Resolve<UICraftingView>(), "_close");
			// One frame lets the closed crafting view and the new item settle before the caller
			// acts.
			game.Frames(1);
		}

		/// <summary>
		/// The backpack window, opened on the HUD, drags an item of the backpack onto a part of its character panel.
		/// </summary>
		internal static void DragFromBackpack(GameScene game, string uid, Func<UIInventoryInfoPanelNEW, GameObject> onto)
		{
			IStorage backpack = game.Container.ResolveId<IStorage>("backpack");
			Tap(game.Container.Resolve<UIHudControlsPanel>(), "_backpackButton");
			// The UI cell shares its index with the storage cell, so the item must be in the
			// backpack for FindIndex to give a valid index.
			var source = game.Container.Resolve<UIInventoryPanelExtendable>().transform.Find("_inventory").GetComponent<UIDragContainerDisplay>()
				.Cells[Array.FindIndex(backpack.Cells, c => c.Thing != null && c.Thing.Uid.Uid == uid)];
			source.OnPointerDown(null);
			// The drop target is taken from pointerEnter, so the object chosen by onto decides
			// where the item lands.
			source.OnEndDrag(new PointerEventData(null) { pointerEnter = onto(game.Container.Resolve<UIInventoryInfoPanelNEW>()) });
			Tap(game.Container.Resolve<UIBackpackView>(), "_close");
		}

		/// <summary>
		/// The item picked on the HUD's belt and used with the action button where the player looks (a
		/// second for the player's turn to a built station).
		/// </summary>
		internal static void UseFromBelt(GameScene game, string uid, Vector3 from, Vector3 at)
		{
			IStorage belt = game.Container.ResolveId<IStorage>("belt");
			// A result of -1 means the item is not on the belt.
			int cell = Array.FindIndex(belt.Cells, c => c.Thing != null && c.Thing.Uid.Uid == uid);
			if (cell < 0)
			{
				// What the player made is in the backpack: the backpack window drags it onto a free belt cell.
				cell = Array.FindIndex(belt.Cells, c => c.IsEmpty());
				DragFromBackpack(game, uid, panel => panel.transform.Find("_belt").GetComponent<UIDragContainerDisplay>().Cells[cell].gameObject);
			}
			// Clicking the belt cell makes its item the one the action button uses.
			game.Container.Resolve<UIHudBeltPanel>().GetComponentInChildren<UIContainerDisplay>()._cells[cell].OnPointerClick(null);
			var player = game.Container.Resolve<Movement>();
			// The player is placed at from and turned to at, so the action hits the spot being
			// looked at.
			player.SetPosition(from);
			player.LookAt(at);
			ActionTests.Press(game, ActionTests.Controls(game), 1);
			// Thirty frames cover the use and the turn described in the summary.
			game.Frames(30);
		}

		/// <summary>
		/// A player past the tutorial with a boat and what the start islands ask for; the start islands
		/// are made anew until one holds what is looked for, and the player sails there.
		/// </summary>
		internal static IslandManager SailToIslandWith(GameScene game, Func<IslandModel, bool> holds)
		{
			IslandsGenerator islands = IslandTests.Islands(game, true);
			game.Container.Resolve<StackContainer>().Put(new ThingType("Plank"), 5);
			game.Container.Resolve<StackContainer>().Put(new ThingType("Rope"), 2);
			IslandManager island = islands.IslandManagers.FirstOrDefault(m => holds(m.GetModel()));
			// The islands are regenerated at most 50 times, and the loop stops as soon as one
			// island matches.
			for (var i = 0; i < 50 && island == null; i++)
			{
				game.Container.Resolve<QuestSignals>().Done.Fire("Tutorial08");
				island = islands.IslandManagers.FirstOrDefault(m => holds(m.GetModel()));
			}
			// The island's icon is matched by the model's id; the swim and video windows then take
			// four and two seconds at 60 frames each.
			TapTests.TapIcon(game, m => m.Uid == island.GetModel().id);
			Tap(game.Container.Resolve<SwimToIslandWindow>(), "_ok");
			game.Frames(60 * 4);
			Tap(game.Container.Resolve<SwimIslandWindow>(), "_video");
			game.Frames(60 * 2);
			return island;
		}

		[Fact]
		public void AnIslandsCoinChestIsLeftByItsCloseButtonAndGivesItsCoinsForAVideo()
		{
			using (var game = new GameScene())
			{
				var island = SailToIslandWith(game, m => m.Containers.Any(c => c.Container.Uid == "DublonStatic"));
				var coins = game.Container.Resolve<DublonsManager>().GetDublons();
				// The chest count is taken before opening, so the final assert can expect exactly
				// one fewer.
				var chests = island.GetModel().Containers.Count(c => c.Container.Uid == "DublonStatic");
				// Only a chest within 30 units of the island's position counts, which picks one on
				// the island just reached.
				var chest = UnityEngine.Object.FindObjectsOfType<DropContainerComponent>()
					.First(c => c.Uid == "DublonStatic" && Vector3.Distance(c.transform.position, island.GetModel().Position) < 30f);

				// The chest's HUD icon is keyed by the chest object's instance id as a string.
				TapTests.TapIcon(game, m => m.Uid == chest.gameObject.GetInstanceID().ToString());
				var window = game.Container.Resolve<UIDublonChestOpenView>();
				Assert.True(window.gameObject.activeInHierarchy);
				Tap(window, "_close");
				game.Frames(2);
				Assert.False(window.gameObject.activeInHierarchy);
				// Leaving the chest by its close button must pay nothing.
				Assert.Equal(coins, game.Container.Resolve<DublonsManager>().GetDublons());

				TapTests.TapIcon(game, m => m.Uid == chest.gameObject.GetInstanceID().ToString());
				Assert.True(window.gameObject.activeInHierarchy);
				Tap(window, "_video");
				game.Frames(2);

				// The video pays 3 coins and removes this chest from the island model.
				Assert.Equal(coins + 3, game.Container.Resolve<DublonsManager>().GetDublons());
				Assert.False(window.gameObject.activeInHierarchy);
				Assert.Equal(chests - 1, island.GetModel().Containers.Count(c => c.Container.Uid == "DublonStatic"));
			}
		}

		[Fact]
		public void AnIslandsRockIsMinedWithThePickaxe()
		{
			using (var game = new GameScene())
			{
				SailToIslandWith(game, m => m.Trash.Any(t => t.Uid == "Rock"));
				// The rock nearest the player after the trip is the one mined.
				var rock = UnityEngine.Object.FindObjectsOfType<Survival.Ux.ResourcesId>()
					.OrderBy(r => Vector3.Distance(r.transform.position, game.Container.Resolve<Movement>().Position)).First();
				Craft(game, "Pickaxe");
				// The player stands 1.5 units along -z from the rock and faces it.
				UseFromBelt(game, "Pickaxe", rock.transform.position + new Vector3(0f, 0f, -1.5f), rock.transform.position);

				Assert.Equal(1, game.Container.Resolve<StackContainer>().Count("Stone"));
			}
		}

		[Fact]
		public void TheBoatChestChristmasTreeAndRainCatcherAreCraftedAndBuilt()
		{
			using (var game = new GameScene())
			{
				var inventory = game.Container.Resolve<StackContainer>();
				// Each item is built at its own point, so the Single lookup on its Element finds
				// exactly one construction per item.
				var places = new Dictionary<string, Vector3>
				{
					{ "Boat", new Vector3(1f, 0f, 3f) },
					{ "Chest", new Vector3(0f, 0f, 2f) },
					{ "ChristmasTree", new Vector3(1f, 0f, 2f) },
					{ "RainCatcher", new Vector3(2f, 0f, 2f) }
				};
				foreach (var place in places)
				{
					Craft(game, place.Key);
					Assert.Equal(1, inventory.Count(place.Key));
					// Standing one unit back along -z and looking at the point places the build
					// there.
					UseFromBelt(game, place.Key, place.Value - Vector3.forward, place.Value);

					// A successful build consumes the crafted item, taking its count from 1 back
					// to 0.
					Assert.Equal(0, inventory.Count(place.Key));
					Assert.Equal(place.Value, UnityEngine.Object.FindObjectsOfType<ConstructionInstance>()
						.Single(c => c.Element == place.Key).transform.position);
				}
			}
		}
	}
}
