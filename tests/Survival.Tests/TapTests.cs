/*
 * Tests what tapping does for HUD marker icons, world objects and the action button. Icon projects
 * a marker's world position to the screen and looks for an active button on the marker view within
 * one unit of that point. TapIcon turns the player with look-touchpad drags until Icon finds a
 * button, and other test classes reuse it. Private helpers stage a campfire or a swimming zombie
 * in front of the player and kill the zombie with full-HP damage. Shown reports whether a view is
 * active in the hierarchy.
 */
using System;
using System.Linq;
using System.Reflection;
using Acme.Gui.Controllers;
using Construct;
using Construct.Model;
using Containers;
using Containers.Controllers;
using DamageSystem;
using DefaultNamespace.Markers;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Markers;
using Markers.Models;
using Quests;
using Quests.Signals;
using Survival.Components;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Widgets.UI.Controll;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
	public class TapTests
	{
		/// <summary>The HUD icon on show at the marker's point on the screen, or null.</summary>
		internal static Button Icon(GameScene game, Func<Marker, bool> which)
		{
			game.Frames(1);
			// Single throws unless exactly one marker matches. A button counts only if its
			// position is within 1 unit of the projected point (squared distance under 1).
			Vector3 point = Camera.main.WorldToScreenPoint(game.Container.Resolve<HudMarkerManager>().Markers.Single(which).Position);
			return game.Container.Resolve<UIHudMarkerView>().GetComponentsInChildren<Button>()
				.FirstOrDefault(b => b.gameObject.activeInHierarchy && (b.transform.position - point).sqrMagnitude < 1f);
		}

		/// <summary>The marker's HUD icon tapped, once the player has turned with the look touchpad till it shows.</summary>
		internal static void TapIcon(GameScene game, Func<Marker, bool> which)
		{
			var look = ActionTests.Controls(game).LookTouchpad;
			Button icon;
			// Tries up to 40 turns of 30 units each, and every call to Icon steps one frame. If no
			// icon appears, icon stays null and the Invoke below throws, failing the test.
			for (var i = 0; (icon = Icon(game, which)) == null && i < 40; i++)
			{
				look.OnDrag(new PointerEventData(null) { delta = new Vector2(30f, 0f) });
				game.Frames(2);
				// Each turn is closed with OnEndDrag so the next drag starts fresh.
				look.OnEndDrag(null);
			}
			icon.onClick.Invoke();
			game.Frames(1);
		}

		/// <summary>A campfire built on the raft before the player, who faces it.</summary>
		private static UIStationComponent Campfire(GameScene game)
		{
			var player = game.Container.Resolve<Movement>();
			// The player stands at (1, 0, 1) with the campfire one unit ahead at (1, 0, 2), facing
			// it and in reach.
			player.SetPosition(new Vector3(1f, 0f, 1f));
			ConstructionInstance piece = game.Container.Resolve<Builder>().Create(
				game.Container.Resolve<Constructions>().Find("Campfire"), Air.Center, new Vector3(1f, 0f, 2f), Quaternion.identity);
			player.LookAt(piece.transform.position);
			game.Frames(1);
			return piece.GetComponent<UIStationComponent>();
		}

		/// <summary>A swimming zombie in the water before the raft's edge, where the player faces it.</summary>
		private static BaseEnemyManager Zombie(GameScene game)
		{
			BaseEnemyManager zombie = game.Container.Resolve<EnemyFabric>()
				.Create("ZombieSwimmer", TypeManager.ZombieSwimmer, new Vector3(1f, 0f, 3f));
			var player = game.Container.Resolve<Movement>();
			player.SetPosition(new Vector3(1f, 0f, 1.5f));
			player.LookAt(zombie.GetObject.transform.position);
			game.Frames(1);
			return zombie;
		}

		private static void Kill(GameScene game, BaseEnemyManager zombie)
		{
			// Damage equal to MaxHP kills the zombie. The player then faces the body again for the
			// loot checks that follow.
			game.Container.Resolve<DamageManager>().DoDamage(zombie.GetObject, zombie.GetModel.MaxHP);
			game.Frames(1);
			game.Container.Resolve<Movement>().LookAt(zombie.GetObject.transform.position);
		}

		private static bool Shown(Component view)
		{
			return view.gameObject.activeInHierarchy;
		}

		[Fact]
		public void AnIslandsIconOnlyShowsAheadAndItsTapOffersTheTrip()
		{
			using (var game = new GameScene())
			{
				string island = IslandTests.Islands(game, false).IslandManagers[0].GetModel().id;
				var player = game.Container.Resolve<Movement>();
				Vector3 point = game.Container.Resolve<HudMarkerManager>().Markers.Single(m => m.Uid == island).Position;

				// 2P − point reflects the island point through the player, so the player looks
				// straight away from it. For example, P (0, 0, 0) and point (10, 0, 5) give a look
				// at (-10, 0, -5).
				player.LookAt(2f * player.Position - point);
				Assert.Null(Icon(game, m => m.Uid == island));
				player.LookAt(point);
				Icon(game, m => m.Uid == island).onClick.Invoke();

				// Tapping the island's icon must offer the trip, which here shows NoBoatWindow.
				Assert.True(Shown(game.Container.Resolve<NoBoatWindow>()));
			}
		}

		[Fact]
		public void AStationsIconOpensTheStation()
		{
			using (var game = new GameScene())
			{
				UIStationComponent campfire = Campfire(game);

				Icon(game, m => m.Uid.EndsWith(campfire.Uid)).onClick.Invoke();

				Assert.True(Shown(game.Container.Resolve<UIManufacturePanel>()));
			}
		}

		[Fact]
		public void AZombiesIconAimsTheSpearAtItAndItsLootIconOpensTheLoot()
		{
			using (var game = new GameScene())
			{
				IStorage belt = game.Container.ResolveId<IStorage>("belt");
				// The spear goes into belt cell 2, and the player then looks away so the icon tap
				// itself must turn and aim.
				game.Container.Resolve<ContainersFactory>().Cell(belt).Put(2, new ThingType("WoodenSpear"), 1);
				BaseEnemyManager zombie = Zombie(game);
				game.Container.Resolve<Movement>().LookAt(new Vector3(-1f, 0f, 3f));

				Icon(game, m => m.Icon == zombie.GetModel.Icon).onClick.Invoke();
				game.Frames(90);
				// The private _currentHp is read by reflection; being below MaxHP after 90 frames
				// means the spear struck.
				var hp = (float)typeof(BaseEnemyManager).GetField("_currentHp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(zombie);
				Assert.True(hp < zombie.GetModel.MaxHP);

				Kill(game, zombie);
				// After the kill, the loot icon "icon_loot_01" must open the loot panel.
				Icon(game, m => m.Icon == "icon_loot_01").onClick.Invoke();
				Assert.True(Shown(game.Container.Resolve<UIDropContainerPanel>()));
			}
		}

		[Fact]
		public void AFloatingItemsIconHooksItIn()
		{
			using (var game = new GameScene())
			{
				// The signal spawns one floating plank, and FindObjectOfType takes the pickable it
				// finds.
				game.Container.Resolve<Survival.Signals.TestSpawnPickable>().Fire("FloatingPlank");
				var item = UnityEngine.Object.FindObjectOfType<PickableComponent>();
				// It has drifted in line with the player, within the hook's reach.
				item.transform.position = new Vector3(0f, 0f, 6f);
				var inventory = game.Container.Resolve<StackContainer>();
				var planks = inventory.Count("Plank");

				// Ten seconds (600 frames) let the hook reel the item in: it is deactivated and
				// the plank count rises by one.
				Icon(game, m => m.Icon == "chest_01").onClick.Invoke();
				game.Frames(600);

				Assert.False(item.gameObject.activeSelf);
				Assert.Equal(planks + 1, inventory.Count("Plank"));
			}
		}

		[Fact]
		public void ATapOnAStationInReachOpensItButADragDoesNot()
		{
			using (var game = new GameScene())
			{
				UIStationComponent campfire = Campfire(game);
				var world = UnityEngine.Object.FindObjectOfType<UIGameWorldRaycast>();
				Vector2 point = Camera.main.WorldToScreenPoint(campfire.transform.position);

				// A press 20 units away from the release point counts as a drag and must not open
				// the panel; an identical press and release must open it.
				world.OnPointerClick(new PointerEventData(null) { pressPosition = point + new Vector2(20f, 0f), position = point });
				Assert.False(Shown(game.Container.Resolve<UIManufacturePanel>()));
				world.OnPointerClick(new PointerEventData(null) { pressPosition = point, position = point });
				Assert.True(Shown(game.Container.Resolve<UIManufacturePanel>()));
			}
		}

		[Fact]
		public void TheActionButtonOpensAFacedCampfire()
		{
			using (var game = new GameScene())
			{
				Campfire(game);

				ActionTests.Press(game, ActionTests.Controls(game), 1);

				Assert.True(Shown(game.Container.Resolve<UIManufacturePanel>()));
			}
		}

		[Fact]
		public void TheActionButtonLootsADeadZombieButNotALiveOne()
		{
			using (var game = new GameScene())
			{
				BaseEnemyManager zombie = Zombie(game);
				var loot = game.Container.Resolve<UIDropContainerPanel>();

				// A live zombie yields no loot panel on the action button; after Kill the same
				// press opens it.
				ActionTests.Press(game, ActionTests.Controls(game), 1);
				Assert.False(Shown(loot));

				Kill(game, zombie);
				ActionTests.Press(game, ActionTests.Controls(game), 1);
				Assert.True(Shown(loot));
			}
		}
	}
}
