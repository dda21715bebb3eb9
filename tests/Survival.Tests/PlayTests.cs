/*
 * End-to-end play checks that drive a GameScene with taps, key releases, touch drags and frame
 * steps, then assert which views are active and where the player stands. Each test owns its scene
 * in a using block, so the scene is disposed when the test ends. Setup comes from TapTests,
 * ActionTests, IslandTests and MapTests, and the static Tap presses a named child button of a
 * view. Time is counted in frames at 60 per second. Waits that depend on the game's own timing
 * poll one frame at a time up to a cap, so they end as soon as the awaited state appears.
 */
using System.Linq;
using Acme.Gui.Controllers;
using Construct;
using Construct.Model;
using Containers;
using Containers.Controllers;
using DefaultNamespace.Markers;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using Markers.Models;
using Quests;
using Quests.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.Views;
using Survival.Views.UIView;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class PlayTests
	{
		[Fact]
		public void ATripPausedFromTheHudGoesOnWhenThePauseCloses()
		{
			using (var game = new GameScene())
			{
				// The first island manager is the trip's target; its model id is the marker Uid
				// that the icon tap matches.
				IslandManager island = IslandTests.Islands(game, true).IslandManagers[0];
				TapTests.TapIcon(game, m => m.Uid == island.GetModel().id);
				// Confirming the swim offer starts the trip; four seconds of frames later the trip
				// window must be showing.
				Tap(game.Container.Resolve<SwimToIslandWindow>(), "_ok");
				game.Frames(60 * 4);
				var trip = game.Container.Resolve<SwimIslandWindow>();
				Assert.True(trip.gameObject.activeInHierarchy);

				// Pausing from the HUD must hide the trip window while the pause view is active,
				// and closing the pause must bring the trip window back.
				Tap(game.Container.Resolve<UIHudControlsPanel>(), "_pauseButton");
				var pause = game.Container.Resolve<UIPauseView>();
				Assert.True(pause.gameObject.activeSelf);
				Assert.False(trip.gameObject.activeInHierarchy);
				Tap(pause, "_close");
				Assert.True(trip.gameObject.activeInHierarchy);

				// The trip lasts distance / speed seconds; the player then stands on the island.
				game.Frames(60 * ((int)(island.GetModel().Distance / game.Container.Resolve<Boat>().Speed) + 3));
				Assert.False(trip.gameObject.activeInHierarchy);
				// Arrival is judged as being within 30 units of the island's model position, not
				// as an exact match.
				Assert.True(Vector3.Distance(game.Container.Resolve<MovementController>().GetPosition(), island.GetModel().Position) < 30f);
			}
		}

		[Fact]
		public void OneBackPressClosesThePauseWindowAloneAndTheNextOffersToExit()
		{
			using (var game = new GameScene())
			{
				// One frame lets the HUD come up before its pause button is tapped.
				game.Frames(1);
				Tap(game.Container.Resolve<UIHudControlsPanel>(), "_pauseButton");
				var pause = game.Container.Resolve<UIPauseView>();
				var exit = game.Container.Resolve<UIExitFromGameView>();
				// The first Escape release must close the pause window without also opening the
				// exit prompt, so both views are inactive afterwards.
				Input.ReleaseKey(KeyCode.Escape);
				game.Frames(2);
				Assert.False(pause.gameObject.activeSelf);
				Assert.False(exit.gameObject.activeSelf);

				// With nothing open, the second Escape release must bring up the exit prompt.
				Input.ReleaseKey(KeyCode.Escape);
				game.Frames(2);
				Assert.True(exit.gameObject.activeSelf);
			}
		}

		[Fact]
		public void AFloatingItemPassesWithinTheHooksReachAndATapOnItsMarkerCatchesIt()
		{
			// A returning player past the tutorial: no staged tutorial box lies in the hook's way.
			using (var game = MapTests.PastTheTutorialsStep20())
			{
				var markers = game.Container.Resolve<HudMarkerManager>();
				var player = game.Container.Resolve<Movement>().Position;
				// Polls for up to 11 seconds (660 frames) for a marker with NewRomb "icon_hook".
				// The loop stops as soon as one appears; if none appears, First() below throws and
				// the test fails.
				for (var i = 0; i < 60 * 11 && !markers.Markers.Any(m => m.NewRomb == "icon_hook"); i++)
					game.Frames(1);
				// The spawner puts one pickup near the raft's side for the hook, one farther out.
				Marker marker = markers.Markers.Where(m => m.NewRomb == "icon_hook").OrderBy(m => Vector3.Distance(m.Position, player)).First();
				// The pickable closest to the chosen marker's position is taken to be the marked
				// item.
				PickableComponent item = Object.FindObjectsOfType<PickableComponent>().OrderBy(p => Vector3.Distance(p.transform.position, marker.Position)).First();
				// The item's x must lie within 9 units of the player's x, which puts it in line
				// for the hook.
				Assert.InRange(Mathf.Abs(item.transform.position.x - player.x), 0f, 9f);
				var inventory = game.Container.Resolve<StackContainer>();
				// The three possible catches are summed, so catching any one of them raises the
				// total.
				int had = inventory.Count("Plank") + inventory.Count("Thatch") + inventory.Count("Plastic");

				// The predicate compares marker references, so only this exact marker's icon is
				// tapped.
				TapTests.TapIcon(game, m => m == marker);
				game.Frames(60 * 5);
				// The caught item goes back to the spawner's pool (and may float again): its marker is gone.
				Assert.DoesNotContain(marker, markers.Markers);
				Assert.True(inventory.Count("Plank") + inventory.Count("Thatch") + inventory.Count("Plastic") > had);
			}
		}

		[Fact]
		public void AfterACatchTheNextCastWaitsForItsOwnBite()
		{
			using (var game = new GameScene())
			{
				// Puts the fishing rod in hand through the same selection path the HUD uses.
				ActionTests.Select(game, "Fishingrod", 1);
				var controls = game.Container.Resolve<UIHudControlsPanel>();
				var bobber = game.Container.Resolve<UIFishingBobber>();
				var bite = bobber.transform.Find("_animator").GetComponent<Animator>();
				var inventory = game.Container.Resolve<StackContainer>();
				// The player is moved to a fixed spot, and one frame lets the move take effect
				// before the first cast.
				game.Container.Resolve<Movement>().SetPosition(new Vector3(1f, 0f, 2f));
				game.Frames(1);

				// First press casts, and the loop waits up to 10 seconds for the bobber animator's
				// Bite flag. The second press reels in, which must add exactly one fresh fish.
				ActionTests.Press(game, controls, 1);
				for (var i = 0; i < 60 * 10 && !bite.GetBool("Bite"); i++)
					game.Frames(1);
				ActionTests.Press(game, controls, 1);
				Assert.Equal(1, inventory.Count("FishFresh"));

				// The third press casts again. The loop waits up to a second for the bobber to
				// reappear, and two more frames let its animator settle.
				ActionTests.Press(game, controls, 1);
				for (var i = 0; i < 60 && !bobber.gameObject.activeSelf; i++)
					game.Frames(1);
				game.Frames(2);
				Assert.True(bobber.gameObject.activeSelf);
				// The new cast must start without the Bite flag left over from the previous catch.
				Assert.False(bite.GetBool("Bite"));
				// The action button doesn't blink for a bite.
				Assert.False(controls.transform.Find("_actionImage").GetComponent<Animator>().GetBool("Cond"));
			}
		}

		[Fact]
		public void TheBuildingPreviewLooksRightOnAFreeSpotAndWrongOnABuiltOne()
		{
			using (var game = new GameScene())
			{
				ActionTests.Select(game, "ThatchFoundation", 1);
				var player = game.Container.Resolve<Movement>();
				var preview = game.Container.Resolve<BuilderPreview>();

				// Facing toward -x aims at a free spot, so the preview shows its _right child and
				// hides _wrong.
				player.LookAt(new Vector3(-1f, 0f, 0f));
				game.Frames(2);
				Assert.True(preview.gameObject.activeSelf);
				Assert.True(preview.transform.Find("_right").gameObject.activeSelf);
				Assert.False(preview.transform.Find("_wrong").gameObject.activeSelf);

				// Facing toward (1, 0, 1) aims at a spot that is already built, so the children
				// swap and _wrong shows.
				player.LookAt(new Vector3(1f, 0f, 1f));
				game.Frames(2);
				Assert.True(preview.gameObject.activeSelf);
				Assert.False(preview.transform.Find("_right").gameObject.activeSelf);
				Assert.True(preview.transform.Find("_wrong").gameObject.activeSelf);

				// Seen from aside, the free spot is wrong behind a door.
				player.SetPosition(new Vector3(0f, 0f, 1f));
				player.LookAt(new Vector3(-1f, 0f, 0f));
				game.Frames(2);
				Assert.True(preview.transform.Find("_right").gameObject.activeSelf);
				// A bare box collider at (-0.5, 0.9, 0.5) sits between the player and the spot.
				// Two frames later the preview must turn to _wrong.
				new GameObject("Door").AddComponent<BoxCollider>().transform.position = new Vector3(-0.5f, 0.9f, 0.5f);
				game.Frames(2);
				Assert.True(preview.transform.Find("_wrong").gameObject.activeSelf);
			}
		}

		[Fact]
		public void ASwimmerAtTheRaftsSideClimbsOutWithAJump()
		{
			using (var game = new GameScene())
			{
				var controls = game.Container.Resolve<UIHudControlsPanel>();
				var player = game.Container.Resolve<Movement>();
				// Starting at (4, 0, 1) off the raft and looking down and forward, 30 frames let
				// the player settle into the water.
				player.SetPosition(new Vector3(4f, 0f, 1f));
				player.LookAt(new Vector3(0f, -1f, 1f));
				game.Frames(30);
				Assert.True(player.IsSwimming());

				// The finger holds the move stick forward, toward the raft.
				var touch = new PointerEventData(null) { position = new Vector2(0f, 160f) };
				// The pointer goes down and is dragged with the same event but never released, so
				// the stick stays held forward.
				controls.MoveTouchpad.OnPointerDown(touch);
				controls.MoveTouchpad.OnDrag(touch);
				// rise keeps the largest single-frame gain in height seen during the climb.
				float rise = 0f;
				// Steps up to 4 seconds until the height reaches 0.29. The height must then sit
				// between 0.29 and 0.31, which is standing on the deck rather than swimming.
				for (var i = 0; i < 60 * 4 && player.Position.y < 0.29f; i++)
				{
					float y = player.Position.y;
					game.Frames(1);
					rise = Mathf.Max(rise, player.Position.y - y);
				}
				Assert.InRange(player.Position.y, 0.29f, 0.31f);
				Assert.False(player.IsSwimming());
				// No lift of more than a step in one frame: the rest of the way up was the jump.
				Assert.True(rise <= 0.5f);
			}
		}
	}
}
