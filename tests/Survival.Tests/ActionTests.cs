/*
 * Exercises the player's actions end to end. Each test opens a fresh GameScene in a using block,
 * drives it only through the HUD's touch controls and services resolved from game.Container, runs
 * frames, and then checks positions, inventory counts or the built pieces found in the scene. The
 * helpers share one pattern: Select fills and selects belt cell 0, Ahead places a collider in
 * front of the camera, and Press waits for the tool to be drawn before holding and releasing the
 * action button. Each test runs one frame after placing things and before pressing. Controls,
 * Press and Select are internal, so other test classes in the assembly can call them.
 */
using System.Collections.Generic;
using System.Linq;
using Construct.Model;
using Containers;
using Containers.Controllers;
using DefaultNamespace.Survival.Ai.Enemy;
using Survival.Components;
using Survival.Controllers;
using Survival.Models;
using Survival.Views;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Survival.Tests
{
	public class ActionTests
	{
		/// <summary>The HUD's controls (the game opens on the HUD), which drive the player.</summary>
		internal static UIHudControlsPanel Controls(GameScene game)
		{
			// The panel is resolved from the scene's container rather than found in the hierarchy,
			// so resolving fails if the panel is not bound there.
			return game.Container.Resolve<UIHudControlsPanel>();
		}

		/// <summary>The finger on the move stick at this point (the stick's radius is 80).</summary>
		private static void Push(UIHudControlsPanel controls, Vector2 position)
		{
			// One event serves both calls, so the drag reports the same position the finger went
			// down at; the tests push at (0, 160), twice the stated radius, straight up the stick,
			// and callers lift the finger themselves with MoveTouchpad.OnPointerUp.
			var touch = new PointerEventData(null) { position = position };
			controls.MoveTouchpad.OnPointerDown(touch);
			controls.MoveTouchpad.OnDrag(touch);
		}

		/// <summary>
		/// The action button held for some frames and let go (0: a quick blow within one frame), once the
		/// tool in hand is drawn (a clip's length, a quarter second); then a swing (two clips) passes.
		/// </summary>
		internal static void Press(GameScene game, UIHudControlsPanel controls, int frames)
		{
			// The button is found by its child's name, so if _actionButton is renamed in the HUD,
			// Find returns null and this line throws.
			var button = controls.transform.Find("_actionButton").GetComponent<UISimpleButton>();
			// With frames = 1, a Press runs 16 + 1 + 31 = 48 frames of game time in all.
			game.Frames(16);
			// Null events are passed, which works only while the button's handlers ignore their
			// argument.
			button.OnPointerDown(null);
			game.Frames(frames);
			button.OnPointerUp(null);
			game.Frames(31);
		}

		/// <summary>A thing with a collider on the layer, ahead of the player's eyes.</summary>
		private static GameObject Ahead(string layer, float distance)
		{
			var head = Camera.main.transform;
			// The object is named after its layer and built with a BoxCollider, the only component
			// the callers rely on before adding their own.
			var thing = new GameObject(layer, typeof(BoxCollider));
			thing.layer = LayerMask.NameToLayer(layer);
			// The thing is placed along the camera's forward axis from its position, so with
			// distance 1.5 it lies 1.5 units straight ahead of the eyes, whichever way the player
			// faces.
			thing.transform.position = head.position + head.forward * distance;
			return thing;
		}

		/// <summary>Puts things in the first belt cell and selects it.</summary>
		internal static void Select(GameScene game, string uid, int count)
		{
			// The belt is the IStorage bound with the id "belt"; resolving fails if no such
			// binding exists.
			IStorage belt = game.Container.ResolveId<IStorage>("belt");
			// Put fills cell 0 with count things of the uid's type; the tests call this on a scene
			// they have just opened.
			game.Container.Resolve<ContainersFactory>().Cell(belt).Put(0, new ThingType(uid), count);
			var selection = game.Container.Resolve<SelectionManager>();
			// Registering the belt comes before the click on its cell 0, and the click is what
			// selects it.
			selection.Register(belt);
			selection.OnClick(0, belt);
		}

		[Fact]
		public void TheStickWalksThePlayerAndTheTouchpadTurnsHim()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				var player = game.Container.Resolve<Movement>();

				// A push at (0, 160) held for 30 frames must move the player about one unit along
				// z (0.9 to 1.1).
				Push(controls, new Vector2(0f, 160f));
				game.Frames(30);
				controls.MoveTouchpad.OnPointerUp(null);
				Assert.InRange(player.Position.z, 0.9f, 1.1f);

				// A 50-pixel horizontal drag on the look touchpad, followed by 10 frames and the
				// end of the drag, must turn the player's yaw to between 45 and 120 degrees.
				controls.LookTouchpad.OnDrag(new PointerEventData(null) { delta = new Vector2(50f, 0f) });
				game.Frames(10);
				controls.LookTouchpad.OnEndDrag(null);
				game.Frames(1);
				Assert.InRange(player.transform.eulerAngles.y, 45f, 120f);
			}
		}

		[Fact]
		public void InTheWaterThePlayerSwimsSlower()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				var player = game.Container.Resolve<Movement>();
				// At x = 10, IsSwimming holds 30 frames later, so the player is in the water.
				player.SetPosition(new Vector3(10f, 0f, 0f));
				game.Frames(30);
				Assert.True(player.IsSwimming());

				// This is the same push as on the raft, but held for 60 frames instead of 30, and
				// it covers the same 0.9 to 1.1 units, so swimming is about half the walking
				// speed.
				Push(controls, new Vector2(0f, 160f));
				game.Frames(60);
				Assert.InRange(player.Position.z, 0.9f, 1.1f);
			}
		}

		[Fact]
		public void TheActionButtonPicksUpTheItemUnderTheCrosshair()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				// The item sits on the Item layer 1.5 units ahead, and its uid TutorialBox is what
				// yields the parts counted below.
				var item = Ahead("Item", 1.5f).AddComponent<PickableComponent>();
				item.Uid = "TutorialBox";
				var inventory = game.Container.Resolve<StackContainer>();
				// Counts are taken before the press because the new scene may already hold planks
				// and ropes, so the asserts check only the gain.
				var planks = inventory.Count("Plank");
				var ropes = inventory.Count("Rope");
				game.Frames(1);

				Press(game, controls, 1);

				// Picking up deactivates the item's GameObject, so activeSelf is the check; the
				// box gives 4 planks and 2 ropes.
				Assert.False(item.gameObject.activeSelf);
				Assert.Equal(planks + 4, inventory.Count("Plank"));
				Assert.Equal(ropes + 2, inventory.Count("Rope"));
			}
		}

		[Fact]
		public void AnItemUnderTheCrosshairComesBeforeEatingAndTheNextTapEats()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				// Two fried fish go in belt cell 0 and are selected, and hunger is set to 50 so
				// that eating shows as a change.
				Select(game, "FishFried", 2);
				var hunger = game.Container.Resolve<List<Status>>().First(x => x.Uid == "Hunger");
				hunger.SetValue(50);
				var item = Ahead("Item", 1.5f).AddComponent<PickableComponent>();
				item.Uid = "TutorialThatch";
				game.Frames(1);

				// The first press takes the thatch under the crosshair and leaves hunger at 50,
				// even though fish is in hand.
				Press(game, controls, 1);
				Assert.False(item.gameObject.activeSelf);
				Assert.Equal(50, hunger.Value);

				// The second press, with nothing ahead, eats one fish: hunger goes from 50 to 80
				// and one of the two fish is left.
				Press(game, controls, 1);
				Assert.Equal(80, hunger.Value);
				Assert.Equal(1, game.Container.Resolve<StackContainer>().Count("FishFried"));
			}
		}

		[Fact]
		public void ThePickaxeMinesARockForItsResource()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				Select(game, "Pickaxe", 1);
				var rock = Ahead("Default", 1.5f);
				// The tag Resources, plus a ResourcesId with Uid Stone and Count 2, make the
				// collider a minable rock, so one blow gives 2 stones.
				rock.tag = "Resources";
				var resource = rock.AddComponent<Survival.Ux.ResourcesId>();
				resource.Uid = "Stone";
				resource.Count = 2;
				game.Frames(1);

				Press(game, controls, 1);

				Assert.Equal(2, game.Container.Resolve<StackContainer>().Count("Stone"));

				// The backpack opened as the next swing goes: its blow still mines.
				var button = controls.transform.Find("_actionButton").GetComponent<UISimpleButton>();
				button.OnPointerDown(null);
				button.OnPointerUp(null);
				GameScene.Tap(controls, "_backpackButton");
				game.Frames(31);
				Assert.Equal(4, game.Container.Resolve<StackContainer>().Count("Stone"));
			}
		}

		[Fact]
		public void TheHammerBuildsAFloorPieceThatIsSavedAndLoadsAgain()
		{
			// The save folder is kept outside the first scene so the second scene can load from it
			// after the first is disposed.
			string folder;
			using (var game = new GameScene())
			{
				folder = game.SaveFolder;
				var controls = Controls(game);
				Select(game, "ThatchFoundation", 2);
				var before = Object.FindObjectsOfType<ConstructionInstance>().Length;
				// Looking at (-1, 0, 0) aims the build there, and the second scene looks for a
				// piece at exactly that position.
				game.Container.Resolve<Movement>().LookAt(new Vector3(-1f, 0f, 0f));
				game.Frames(1);

				Press(game, controls, 1);

				Assert.Equal(before + 1, Object.FindObjectsOfType<ConstructionInstance>().Length);
				// One of the two foundations was used, so one is left in the inventory.
				Assert.Equal(1, game.Container.Resolve<StackContainer>().Count("ThatchFoundation"));
				// Quitting and running one more frame keep the save, as ReturningPlayer in
				// AdsTests also relies on.
				Application.Quit();
				game.Frames(1);
			}

			using (var game = new GameScene(folder))
			{
				// One frame lets the loaded scene place its saved pieces; Single fails if there is
				// no piece, or more than one, at (-1, 0, 0).
				game.Frames(1);
				var piece = Object.FindObjectsOfType<ConstructionInstance>().Single(x => x.transform.position == new Vector3(-1f, 0f, 0f));
				Assert.Equal("ThatchFoundation", piece.Element);
			}
		}

		[Fact]
		public void TheHookCatchesAFloatingItemAndReelsItIn()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				Select(game, "Hook", 1);
				// The player stands at (1, 0, 1) and the plank is spawned through the
				// TestSpawnPickable signal; FindObjectOfType takes the first PickableComponent in
				// the scene, which the test expects to be that plank.
				game.Container.Resolve<Movement>().SetPosition(new Vector3(1f, 0f, 1f));
				game.Container.Resolve<Survival.Signals.TestSpawnPickable>().Fire("FloatingPlank");
				var item = Object.FindObjectOfType<PickableComponent>();
				Assert.True(item.GetComponent<FloatingItemComponent>().IsFloating);
				// It has drifted in line with the player, short of where the hook falls.
				item.transform.position = new Vector3(1f, 0f, 6f);
				// The item at (1, 0, 6) is 5 units ahead of the player at (1, 0, 1), along z.
				var inventory = game.Container.Resolve<StackContainer>();
				var planks = inventory.Count("Plank");
				game.Frames(1);

				// Holding the button for 10 frames casts the hook, and the 300 frames that follow
				// give it time to catch and reel in the plank, which adds one to the plank count.
				Press(game, controls, 10);
				game.Frames(300);

				Assert.False(item.gameObject.activeSelf);
				Assert.Equal(planks + 1, inventory.Count("Plank"));
			}
		}

		[Fact]
		public void AHookCastCutShortByALootWindowLeavesTheHookFreeForTheNext()
		{
			using (var game = MapTests.PastTheTutorialsStep20())
			{
				var controls = Controls(game);
				Select(game, "Hook", 1);
				// A swimmer zombie is made at (-1, 0, 3) and given 1000 damage, so it dies and
				// leaves the loot whose icon the loop taps; 17 frames pass first.
				var zombie = game.Container.Resolve<EnemyFabric>().Create("ZombieSwimmer", TypeManager.ZombieSwimmer, new Vector3(-1f, 0f, 3f));
				game.Container.Resolve<DamageSystem.DamageManager>().DoDamage(zombie.GetObject, 1000);
				game.Frames(17);
				var button = controls.transform.Find("_actionButton").GetComponent<UISimpleButton>();

				// The slain zombie's loot window, opened by its icon as the hook is thrown, then as it flies, and
				// left open till the hook is back, takes the hook out of hand.
				foreach (var wait in new[] { 0, 60 })
				{
					// With wait 0 the icon is tapped in the frame the button goes down, and with
					// wait 60 it is tapped while the hook flies; each round then runs 400 frames
					// with the window open and closes it by its _close child.
					button.OnPointerDown(null);
					game.Frames(wait);
					TapTests.Icon(game, m => m.Icon == "icon_loot_01").onClick.Invoke();
					button.OnPointerUp(null);
					game.Frames(400);
					GameScene.Tap(game.Container.Resolve<UIBackpackView>(), "_close");
				}
				// After both cut casts, a normal 10-frame press must still show the hook drawer,
				// so the hook came back into hand.
				Press(game, controls, 10);

				Assert.True(game.Container.Resolve<Survival.Drawers.HookDrawer>().gameObject.activeSelf);
			}
		}

		[Fact]
		public void TheRodCastsTheFloatAndATapDuringABiteCatchesAFish()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				Select(game, "Fishingrod", 1);
				// The player casts from (1, 0, 2), and Check is polled for up to 600 frames until
				// a bite; the assert after the loop fails if none came.
				game.Container.Resolve<Movement>().SetPosition(new Vector3(1f, 0f, 2f));
				var fishing = game.Container.Resolve<Survival.Activities.Fishing>();
				var inventory = game.Container.Resolve<StackContainer>();
				game.Frames(1);

				Press(game, controls, 1);
				for (var i = 0; i < 600 && !fishing.Check(); i++)
					game.Frames(1);
				Assert.True(fishing.Check());
				// The second press, made during the bite, must add one fresh fish and end the
				// activity, so IsUse is false.
				Press(game, controls, 1);

				Assert.Equal(1, inventory.Count("FishFresh"));
				Assert.False(fishing.IsUse());
			}
		}

		[Fact]
		public void TheSpearHurtsAZombieInReach()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				Select(game, "WoodenSpear", 1);
				// The zombie at (0, 0, 2) is two units ahead, and LookAt turns the player to face
				// it before the blow.
				var zombie = game.Container.Resolve<EnemyFabric>()
					.Create("ZombieSwimmer", TypeManager.ZombieSwimmer, new Vector3(0f, 0f, 2f));
				game.Container.Resolve<Movement>().LookAt(zombie.GetObject.transform.position);
				game.Frames(1);

				// A zero-frame press gives the quick blow.
				Press(game, controls, 0);

				// _currentHp is private, so it is read by reflection; if the field is renamed,
				// GetField returns null and the test throws. One blow must leave the zombie's
				// health between 35 and 40.
				var hp = (float)typeof(BaseEnemyManager).GetField("_currentHp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(zombie);
				Assert.InRange(hp, 35f, 40f);
			}
		}

		[Fact]
		public void TheCraftedAxesThirdBlowDismantlesARaftPieceForHalfItsRecipe()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				// Counts are taken after crafting, so the recipe's cost is not part of the
				// asserts.
				DataJobTests.Craft(game, "Axe");
				var inventory = game.Container.Resolve<StackContainer>();
				var planks = inventory.Count("Plank");
				var thatch = inventory.Count("Thatch");
				var pieces = Object.FindObjectsOfType<ConstructionInstance>().Length;

				// The piece count stays the same after the first press below and drops by one
				// after the second, and the dismantled piece returns one plank and one thatch.
				DataJobTests.UseFromBelt(game, "Axe", new Vector3(1f, 0f, 1f), new Vector3(0f, 0f, 0f));
				Press(game, controls, 0);
				Assert.Equal(pieces, Object.FindObjectsOfType<ConstructionInstance>().Length);
				Press(game, controls, 0);

				Assert.Equal(pieces - 1, Object.FindObjectsOfType<ConstructionInstance>().Length);
				Assert.Equal(planks + 1, inventory.Count("Plank"));
				Assert.Equal(thatch + 1, inventory.Count("Thatch"));
			}
		}

		[Fact]
		public void AHammerBlowOffTheRaftBuildsNothingAndPutsTheItemAway()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				Select(game, "ThatchFoundation", 2);
				var pieces = Object.FindObjectsOfType<ConstructionInstance>().Length;
				// The point (-3, 0, 0) is off the raft, so the blow must build nothing, keep both
				// foundations and leave nothing selected.
				game.Container.Resolve<Movement>().LookAt(new Vector3(-3f, 0f, 0f));
				game.Frames(1);

				Press(game, controls, 1);

				Assert.Equal(pieces, Object.FindObjectsOfType<ConstructionInstance>().Length);
				Assert.Equal(2, game.Container.Resolve<StackContainer>().Count("ThatchFoundation"));
				Assert.Null(game.Container.Resolve<StackContainer>().Selected());
			}
		}
	
		[Fact]
		public void WhileSwimmingTheToolsRest()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				Select(game, "Pickaxe", 1);
				// At x = 10 the player is swimming after 30 frames, as in
				// InTheWaterThePlayerSwimsSlower, and the rock is made only then, ahead of the
				// swimming player.
				game.Container.Resolve<Movement>().SetPosition(new Vector3(10f, 0f, 0f));
				game.Frames(30);
				var rock = Ahead("Default", 1.5f);
				rock.tag = "Resources";
				rock.AddComponent<Survival.Ux.ResourcesId>().Uid = "Stone";
				game.Frames(1);

				Press(game, controls, 1);

				// Zero stones means the blow never landed.
				Assert.Equal(0, game.Container.Resolve<StackContainer>().Count("Stone"));
			}
		}
	
		[Fact]
		public void ABuiltCampfireStandsOnTheRaftAndThePlayerTurnsToIt()
		{
			using (var game = new GameScene())
			{
				var controls = Controls(game);
				Select(game, "Campfire", 1);
				var player = game.Container.Resolve<Movement>();
				// The player stands at (1, 0, 1) facing (1, 0, 2), so the campfire is expected
				// exactly one unit ahead at (1, 0, 2).
				player.SetPosition(new Vector3(1f, 0f, 1f));
				player.LookAt(new Vector3(1f, 0f, 2f));
				game.Frames(1);

				Press(game, controls, 1);
				// The 60 frames after the press give the player time to turn to the new campfire
				// before the camera is checked.
				game.Frames(60);

				var campfire = Object.FindObjectsOfType<ConstructionInstance>().Single(x => x.Element == "Campfire");
				Assert.Equal(new Vector3(1f, 0f, 2f), campfire.transform.position);
				Assert.NotNull(campfire.GetComponent<UIStationComponent>());
				// A forward y between -0.2 and 0 means the camera looks nearly level, slightly
				// down.
				Assert.InRange(Camera.main.transform.forward.y, -0.2f, 0f);
			}
		}
	}
}
