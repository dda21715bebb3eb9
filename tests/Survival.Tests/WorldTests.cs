using System.Linq;
using Acme.Utils;
using DamageSystem;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Islands;
using Survival.Components;
using Survival.Controllers;
using Survival.Models;
using UnityEngine;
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
				BaseEnemyManager shark = fabric.GetManagers().Values.Single(m => m.GetTruncateUid == "Shark");
				GameObject body = shark.GetObject;

				game.Container.Resolve<DamageManager>().DoDamage(body, shark.GetModel.MaxHP);
				game.Frames(1);

				Assert.False(fabric.HasManager("Shark"));
				Assert.False(body);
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

				damage.DoDamage(body, zombie.GetModel.MaxHP / 2f);
				game.Frames(1);
				Assert.False(loot.enabled);
				Assert.Equal(LayerMask.NameToLayer("Enemy"), body.layer);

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
				Assert.True(timer.GetRemainingTime(island.TimerId) > 3500f);

				for (var minute = 0; minute < 61 && !island.Available; minute++)
				{
					Engine.Frame(60f);
					status.Hunger.SetValue(status.Hunger.Maximum);
					status.Thirst.SetValue(status.Thirst.Maximum);
				}

				Assert.True(island.Available);
				Assert.Equal(0, island.TimerId);
			}
		}
	}
}
