/*
 * Tests the Map scene reached from the HUD: the push reminder for an hour-long journey, the
 * back-key exit prompt on the map, and a journey paid with coins, sped up and rewarded.
 * PastTheTutorialsStep20 saves a player at tutorial index 20 and reopens a scene on that folder;
 * Map then presses the map button and returns the journey card. The reminder test reads local
 * pushes from Unity's log, so its handler is removed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Containers.Controllers;
using Dublons;
using Survival.Map;
using Survival.MapEvents;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class MapTests
	{
		/// <summary>
		/// A player past the tutorial's 20th step (from which the map button works), restarted; the HUD's
		/// map button goes to the Map scene, which shows the card of the current journey.
		/// </summary>
		private static EventPanel Map(GameScene game)
		{
			Tap(game.Container.Resolve<UIHudControlsPanel>(), "_mapButton");
			// Two frames let the scene switch to Map before the card is resolved.
			game.Frames(2);
			Assert.Equal("Map", SceneManager.GetActiveScene().name);
			return game.Container.Resolve<EventPanel>();
		}

		[Fact]
		public void AnHourLongJourneyIsRemindedWhenItEnds()
		{
			var reminders = new List<string>();
			Application.LogCallback log = (text, trace, type) =>
			{
				// Only [LocalPush] lines are kept, and the text after the first " at " is taken as
				// the reminder's due time.
				if (text.StartsWith("[LocalPush]"))
					reminders.Add(text.Substring(text.IndexOf(" at ") + 4));
			};
			// The handler is added before the journey starts so its push is caught.
			Application.logMessageReceived += log;
			try
			{
				using (var game = PastTheTutorialsStep20())
				{
					// The first journey was taken before: the map offers the hour-long second.
					game.Container.Resolve<IDataService>().SetInt("map.event.done", 0);
					// Starting the journey from the card schedules exactly one reminder.
					Tap(Map(game), "_start");
					var end = DateTime.UtcNow.AddHours(1);
					// The due time must fall between two minutes before and one minute after an
					// hour from now, in UTC.
					Assert.InRange(DateTime.Parse(reminders.Single()).ToUniversalTime(), end.AddMinutes(-2), end.AddMinutes(1));
				}
			}
			finally
			{
				// Removed in finally so a failed assert leaves no handler on the static log event
				// for later tests.
				Application.logMessageReceived -= log;
			}
		}

		internal static GameScene PastTheTutorialsStep20()
		{
			string folder;
			using (var first = new GameScene())
			{
				folder = first.SaveFolder;
				// Tutorial index 20 is stored, then the quit frame saves it, so the reopened scene
				// starts past step 20.
				first.Container.Resolve<IDataService>().SetInt("Tutorial.Await.Index", 20);
				Application.Quit();
				first.Frames(1);
			}
			// The caller owns and disposes the returned scene.
			return new GameScene(folder);
		}

		private static bool Shown(EventPanel view, string button)
		{
			return view.transform.Find(button).gameObject.activeSelf;
		}

		private static string Name(EventPanel card)
		{
			return card.transform.Find("_name").GetComponent<Text>().text;
		}

		[Fact]
		public void TheBackKeyOnTheMapOffersToQuitAndCancelStaysOnTheMap()
		{
			using (var game = PastTheTutorialsStep20())
			{
				Map(game);
				var exit = game.Container.Resolve<UIExitFromGameView>();
				// Escape on the map shows the exit prompt; cancel hides it and stays on Map, and a
				// second Escape brings it back.
				Input.ReleaseKey(KeyCode.Escape);
				game.Frames(2);
				Assert.True(exit.gameObject.activeSelf);

				Tap(exit, "_cancel");
				game.Frames(2);
				Assert.False(exit.gameObject.activeSelf);
				Assert.Equal("Map", SceneManager.GetActiveScene().name);

				Input.ReleaseKey(KeyCode.Escape);
				game.Frames(2);
				Assert.True(exit.gameObject.activeSelf);
				Tap(exit, "_ok");
				Assert.True(Engine.QuitRequested);
			}
		}

		[Fact]
		public void AJourneyFromTheGameIsPaidSpedUpAndBringsItsRewardBack()
		{
			using (var game = PastTheTutorialsStep20())
			{
				EventPanel card = Map(game);
				var events = game.Container.Resolve<MapEventsManager>();
				// Before starting, the card shows _start and the first journey's name.
				Assert.True(Shown(card, "_start"));
				Assert.Equal("Short journey", Name(card));
				// The boat's island is a location of the map.
				Assert.IsType<BoatLocationController>(game.Container.Resolve<LocationFactory>().GetLocations().Single());

				Tap(card, "_start");
				// Starting costs 20 of the new player's 100 coins, leaving 80.
				Assert.Equal(80, game.Container.Resolve<DublonsManager>().GetDublons());
				Assert.True(events.IsEventStarted());
				Assert.True(Shown(card, "_speedUp"));

				// Speeding up finishes Journey1 within one frame and shows the reward button.
				Tap(card, "_speedUp");
				game.Frames(1);
				Assert.True(events.IsEventFinished("Journey1"));
				Assert.True(Shown(card, "_getReward"));

				Tap(card, "_getReward");
				var reward = game.Container.Resolve<UIRewardView>();
				Assert.True(reward.gameObject.activeInHierarchy);
				// Taking the reward ends the event.
				Tap(reward, "_take");
				Assert.False(events.IsEventStarted());

				// The boat's pin on the map goes back to the game, the reward in the backpack.
				Tap(game.Container.ResolveId<LocationView>("BoatIsland"), "_button");
				// Three frames let the scene switch back to Game before the backpack is read.
				game.Frames(3);
				Assert.Equal("Game", SceneManager.GetActiveScene().name);
				var inventory = game.Container.Resolve<StackContainer>();
				// The reward adds 1 to 3 each of rope and plank to the start kit's 3 ropes and 13
				// planks.
				Assert.InRange(inventory.Count("Rope"), 3 + 1, 3 + 3);
				Assert.InRange(inventory.Count("Plank"), 13 + 1, 13 + 3);

				// The next journey costs 40: 39 coins start nothing and the bank is offered.
				Assert.True(game.Container.Resolve<DublonsManager>().Buy(41));
				// Buying 41 of the 80 coins leaves 39, one short of the long journey's 40.
				card = Map(game);
				Assert.Equal("Long journey", Name(card));
				Tap(card, "_start");
				// The start fails and leaves 39 coins, and the bank offer is answered yes.
				Assert.False(game.Container.Resolve<MapEventsManager>().IsEventStarted());
				Assert.Equal(39, game.Container.Resolve<DublonsManager>().GetDublons());
				Tap(game.Container.Resolve<YesNoPopup>(), "_yes");
				Assert.True(game.Container.Resolve<BankManager>().IsOpen);
			}
		}
	}
}
