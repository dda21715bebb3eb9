/*
 * Exercises shared services of a running scene: the observer registry, statistics persistence
 * across a restart, and the game timer. Each test builds a fresh GameScene, resolves services from
 * its container and disposes it at the end of its using block.
 */
using System.Collections.Generic;
using Acme.Utils;
using Installers;
using Observer;
using Observer.Models;
using Statistics;
using Statistics.Signals;
using Xunit;
using Zenject;

namespace Survival.Tests
{
	public class FrameworkTests
	{
		[Fact]
		public void SharedObservableIsSeenByEveryManager()
		{
			using (var game = new GameScene())
			{
				var observers = game.Container.Resolve<ObserverManager>();
				var first = new Observable<bool>("UseActivity", true);
				var second = new Observable<bool>("UseActivity", true);
				// Both observables use the key UseActivity and are passed by ref, so the manager
				// may swap in the instance it already holds for that key; the asserts need a set
				// on one to show on the other and on the reader.
				observers.RegisterObservable(ref first);
				observers.RegisterObservable(ref second);
				var reader = observers.GetObserver<bool>("UseActivity");

				first.SetValue(true);

				Assert.True(second.Value);
				Assert.True(reader.Value);
			}
		}

		[Fact]
		public void StatisticsSurviveSaveAndRestart()
		{
			string folder;
			using (var game = new GameScene())
			{
				folder = game.SaveFolder;
				game.Container.Resolve<StatisticsInc>().Fire("player.enemyKills");
				game.Container.Resolve<StatisticsAdd>().Fire("resource.collected.all", 5);
				// SaveLocal runs before the scene is disposed, so the second scene opened on the
				// same folder can read these values back.
				game.Container.Resolve<StatisticsManager>().SaveLocal();
			}
			using (var game = new GameScene(folder))
			{
				var statistics = game.Container.Resolve<StatisticsManager>();
				Assert.Equal(1, statistics.Get("player.enemyKills"));
				Assert.Equal(5, statistics.GetLocalEntry("resource.collected.all").Total);
				// Get and GetLocalEntry give totals, 1 kill and 5 collected; the global entry
				// keeps a Count of fires, which is 1 after a single Inc.
				Assert.Equal(1, statistics.GetGlobalEntry("player.enemyKills").Count);
			}
		}

		[Fact]
		public void GameTimerEndsAndFiresEndGameTimer()
		{
			using (var game = new GameScene())
			{
				var ended = new List<int>();
				game.Container.Resolve<EndGameTimer>().Listen(ended.Add);
				var timer = game.Container.Resolve<GameTimer>();

				// A 0.5 s timer: 10 frames leave part of it, so nothing has ended yet; 30 more
				// frames pass its end, firing EndGameTimer once with its id and leaving 0
				// remaining.
				var id = timer.Start(0.5f, true);
				game.Frames(10);
				Assert.InRange(timer.GetRemainingTime(id), 0.01f, 0.49f);
				Assert.Empty(ended);

				game.Frames(30);
				Assert.Equal(new[] { id }, ended);
				Assert.Equal(0f, timer.GetRemainingTime(id));
			}
		}
	}
}
