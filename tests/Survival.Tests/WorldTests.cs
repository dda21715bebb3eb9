/*
 * Plays world scenarios on a GameScene and checks the results. The scenarios cover enemy spawn and
 * respawn, damage and death loot, a timed island lock, shark attacks on the raft and on a swimmer,
 * a shark frozen during a voyage, the enemy indicator and the tutorial zombie raft. Frame counts
 * are written as 60 times a number of seconds. The Shark helper sets up the shared start: HUD
 * open, tutorial done, the single shark found.
 */
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Utils;
using Construct.Model;
using DamageSystem;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using EnemyNotificationSystem.Static;
using Quests;
using Quests.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.Models;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Windows;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Survival.Tests
{
	public class WorldTests
	{
		[Fact]
		public void SharkIsThereFromTheStartAndComesBackAfterItDies()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				var fabric = game.Container.Resolve<EnemyFabric>();
				// Single throws unless exactly one shark manager exists.
				BaseEnemyManager shark = fabric.GetManagers().Values.Single(m => m.GetTruncateUid == "Shark");
				GameObject body = shark.GetObject;

				game.Container.Resolve<DamageManager>().DoDamage(body, shark.GetModel.MaxHP);
				game.Frames(1);

				Assert.False(fabric.HasManager("Shark"));
				// Unity's bool conversion is false for a destroyed object, so this proves the body
				// was destroyed.
				Assert.False(body);
				// Eight seconds, past the shark's respawn delay; a new manager with a live body
				// must then exist.
				game.Frames(60 * 8);
				BaseEnemyManager next = fabric.GetManagers().Values.Single(m => m.GetTruncateUid == "Shark");
				Assert.NotSame(shark, next);
				Assert.True(next.GetObject);
			}
		}

		[Fact]
		public void ZombieTakesDamageUntilItDiesAndLeavesItsLoot()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				var fabric = game.Container.Resolve<EnemyFabric>();
				var damage = game.Container.Resolve<DamageManager>();
				BaseEnemyManager zombie = fabric.Create("ZombieSwimmer", TypeManager.ZombieSwimmer, new Vector3(20f, -1f, 0f));
				GameObject body = zombie.GetObject;
				var loot = body.GetComponent<DropContainerComponent>();

				// Half the max HP does not kill it: loot stays disabled and the body keeps the
				// Enemy layer.
				damage.DoDamage(body, zombie.GetModel.MaxHP / 2f);
				game.Frames(1);
				Assert.False(loot.enabled);
				Assert.Equal(LayerMask.NameToLayer("Enemy"), body.layer);

				// The second hit exceeds what is left. The body is not destroyed but becomes a
				// loot container on the DropContainer layer, and the fabric still maps its
				// instance id to the same manager.
				damage.DoDamage(body, zombie.GetModel.MaxHP);
				game.Frames(1);
				Assert.True(body);
				Assert.True(loot.enabled);
				Assert.Equal(LayerMask.NameToLayer("DropContainer"), body.layer);
				Assert.Same(zombie, fabric.GetManager(body.GetInstanceID()));
			}
		}

		[Fact]
		public void LockedIslandOpensWhenItsTimerEnds()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				var generator = game.Container.Resolve<IslandsGenerator>();
				var timer = game.Container.Resolve<GameTimer>();
				var status = game.Container.Resolve<PlayerStatus>();

				generator.CreateIsland(1, false);
				IslandModel island = generator.IslandManagers.Last().GetModel();
				Assert.False(island.Available);
				// Over 3500 s means the lock runs close to an hour.
				Assert.True(timer.GetRemainingTime(island.TimerId) > 3500f);

				// Each pass counts as one minute; the loop runs 61 at most and stops as soon as
				// the island opens.
				for (var minute = 0; minute < 61 && !island.Available; minute++)
				{
					Engine.Frame(60f);
					// Hunger and thirst are refilled every pass, so the player's needs stay full
					// through the long wait.
					status.Hunger.SetValue(status.Hunger.Maximum);
					status.Thirst.SetValue(status.Thirst.Maximum);
				}

				Assert.True(island.Available);
				// Opening clears the island's timer id to 0.
				Assert.Equal(0, island.TimerId);
			}
		}

		/// <summary>
		/// A player past the tutorial with the HUD open (the bottom window, holding the damage and
		/// enemy indicators); the shark patrols around the raft.
		/// </summary>
		private static BaseEnemyManager Shark(GameScene game)
		{
			var windows = game.Container.Resolve<WindowsController>();
			// Opens the HUD only when no window is open, so a second call does not stack another.
			if (windows.OpenWindows() == 0)
				windows.Window<HudPanelManager>().Fire();
			game.Frames(1);
			game.Container.Resolve<TutorialManager>().SetDone();
			return game.Container.Resolve<EnemyFabric>().GetManagers().Values.Single(m => m.GetTruncateUid == "Shark");
		}

		[Fact]
		public void SharkBitesARaftPieceUntilItBreaksAndTheCameraShakes()
		{
			using (var game = new GameScene())
			{
				Shark(game);
				var camera = Camera.main.GetComponent<Animator>();
				// The raft piece count is taken before the attack, to detect the one piece lost
				// later.
				int pieces = Object.FindObjectsOfType<ConstructionInstance>().Length;

				// After 65 s the camera shakes from the bites, but no piece is lost yet; 20 s more
				// breaks exactly one.
				game.Frames(60 * 65);
				Assert.True(camera.GetBool("Shaking"));
				Assert.Equal(pieces, Object.FindObjectsOfType<ConstructionInstance>().Length);

				game.Frames(60 * 20);
				Assert.Equal(pieces - 1, Object.FindObjectsOfType<ConstructionInstance>().Length);
			}
		}

		[Fact]
		public void SharkBitesASwimmerOnceAHitAndTheHudShowsWhereFrom()
		{
			using (var game = new GameScene())
			{
				BaseEnemyManager shark = Shark(game);
				var health = game.Container.Resolve<PlayerStatus>().Health;
				Vector3 at = shark.GetObject.transform.position;
				// Puts the player 5 units along x from the shark at depth -1.1, in the water.
				game.Container.Resolve<Movement>().SetPosition(new Vector3(at.x + 5f, -1.1f, at.z));

				// Waits up to 10 s, stopping at the first health loss, so exactly one bite is
				// measured.
				for (var i = 0; i < 60 * 10 && health.Value == health.Maximum; i++)
					game.Frames(1);

				Assert.InRange(health.Maximum - health.Value, shark.GetModel.MinDamage, shark.GetModel.MaxDamage);
				var indicators = game.Container.Resolve<UIHudDamagePanel>().GetComponentsInChildren<UIAlphaDecaying>();
				Assert.Equal(2, indicators.Length);
			}
		}

		[Fact]
		public void SharkBitingTheRaftAsAVoyageStartsStaysStillTillItEndsThenSwimsOn()
		{
			using (var game = new GameScene())
			{
				IslandsGenerator islands = IslandTests.Islands(game, true);
				// Single() without a filter: this scene holds only the one enemy.
				Transform shark = game.Container.Resolve<EnemyFabric>().GetManagers().Values.Single().GetObject.transform;
				game.Frames(60 * 65);
				Assert.True(Camera.main.GetComponent<Animator>().GetBool("Shaking"));
				TapTests.TapIcon(game, m => m.Uid == islands.IslandManagers[0].GetModel().id);
				GameScene.Tap(game.Container.Resolve<SwimToIslandWindow>(), "_ok");
				// One second after the voyage starts, the shark must not move for the next 3 s.
				game.Frames(60);
				Vector3 at = shark.position;
				game.Frames(60 * 3);
				Assert.Equal(at, shark.position);

				// Tapping _video ends the voyage; 3 s later the shark moves again within one
				// second.
				GameScene.Tap(game.Container.Resolve<SwimIslandWindow>(), "_video");
				game.Frames(60 * 3);
				at = shark.position;
				game.Frames(60);
				Assert.NotEqual(at, shark.position);
			}
		}

		[Fact]
		public void EnemyIndicatorIsShownWhileThereIsAnEnemy()
		{
			using (var game = new GameScene())
			{
				BaseEnemyManager shark = Shark(game);
				var indicator = game.Container.Resolve<UIStaticENSPanel>();
				game.Frames(1);
				Assert.True(indicator.IsActive);
				game.Container.Resolve<DamageManager>().DoDamage(shark.GetObject, shark.GetModel.MaxHP);
				// Two frames after the kill, the indicator is off while no enemy exists.
				game.Frames(2);
				Assert.False(indicator.IsActive);

				// The next shark comes 7 s later.
				game.Frames(60 * 8);
				Assert.True(indicator.IsActive);
			}
		}

		[Fact]
		public void ZombieRaftBringsAZombieThatClimbsAboardWhenLookedAtAndFights()
		{
			using (var game = new GameScene())
			{
				var windows = game.Container.Resolve<WindowsController>();
				if (windows.OpenWindows() == 0)
					windows.Window<HudPanelManager>().Fire();
				game.Frames(1);
				var health = game.Container.Resolve<PlayerStatus>().Health;
				// Waking quest Tutorial06 spawns the ZombieTutorial enemy more than 50 units from
				// the world origin.
				game.Container.Resolve<QuestSignals>().Awake.Fire("Tutorial06");
				BaseEnemyManager zombie = game.Container.Resolve<EnemyFabric>().GetManagers().Values.Single(m => m.GetTruncateUid == "ZombieTutorial");
				GameObject body = zombie.GetObject;
				Assert.True(body.transform.position.magnitude > 50f);

				// The raft sails to the side of the player's raft and waits there.
				game.Frames(60 * 25);
				// After 25 s the raft waits 3 to 10 units from the origin, and the player is still
				// unhurt.
				Assert.InRange(body.transform.position.magnitude, 3f, 10f);
				Assert.Equal(health.Maximum, health.Value);

				// Looking at it through the enemy indicator makes it climb aboard and attack.
				game.Container.Resolve<UIStaticENSPanel>().transform.Find("_button").GetComponent<Button>().onClick.Invoke();
				game.Frames(60 * 8);
				Assert.True(body.transform.position.magnitude < 2f);
				Assert.True(health.Value < health.Maximum);

				game.Container.Resolve<DamageManager>().DoDamage(body, zombie.GetModel.MaxHP);
				game.Frames(60 * 2);
				// Two seconds after the kill, the body's loot container is enabled.
				Assert.True(body.GetComponent<DropContainerComponent>().enabled);
			}
		}
	}
}
