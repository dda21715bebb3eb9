/*
 * Drives HUD windows through their buttons: the low-health alert, the hunger warning and its video
 * refill, the pause window's settings, the exit prompt on the back key, renaming the player and
 * the item console. Tap, imported from GameScene, is given a view and the name of one of its
 * buttons. The asserts then read the views' active state and texts, the settings stored through
 * IDataService and the WindowsController's count of open windows.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Containers.Controllers;
using DefaultNamespace;
using Setting.Models;
using Survival.Controllers;
using Survival.Windows;
using Survival.Models;
using Survival.Views.Panels;
using Survival.Signals;
using Survival.Views;
using Survival.Views.UIView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class HudTests
	{
		[Fact]
		public void LowHealthAlertTakesThePlayerToTheBackpackAndBackClosesIt()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				var windows = game.Container.Resolve<WindowsController>();
				// The count of open windows before the alert is compared again at the end, so the
				// alert and backpack must leave no extra window open.
				var open = windows.OpenWindows();
				// 60 damage leaves 40 health, the text the alert shows after one frame.
				game.Container.Resolve<Damage>().Fire("Shark", 60);
				game.Frames(1);

				var alert = game.Container.Resolve<UIHpAlertView>();
				Assert.True(alert.gameObject.activeSelf);
				Assert.Equal("40", alert.transform.Find("_hpText").GetComponent<Text>().text);
				// The alert's inventory button hides the alert and opens the backpack.
				Tap(alert, "_inventory");
				Assert.False(alert.gameObject.activeSelf);
				var backpack = game.Container.Resolve<UIBackpackView>();
				Assert.True(backpack.gameObject.activeSelf);

				Tap(backpack, "_close");
				Assert.False(backpack.gameObject.activeSelf);
				Assert.Equal(open, windows.OpenWindows());
			}
		}

		[Fact]
		public void LowHungerIsWarnedOnceAndAVideoRefillsIt()
		{
			using (var game = new GameScene())
			{
				var hunger = game.Container.Resolve<List<Status>>().First(x => x.Uid == "Hunger");
				var warnings = new List<string>();
				game.Container.Resolve<EventMessage>().Listen((key, type) => warnings.Add(key + " " + type));
				hunger.SetValue(20);
				// Setting Timer to Period counts the status's period as elapsed, so the low-hunger
				// warning comes within two frames.
				hunger.Timer = hunger.Period;
				game.Frames(2);
				// Exactly one warning is sent: key Hunger.Low with type Timer.
				Assert.Equal(new[] { "Hunger.Low Timer" }, warnings);

				var bar = game.Container.Resolve<UIHudStatusBar>();
				Assert.True(bar.transform.Find("_hungerRestore").gameObject.activeSelf);
				// The restore button shown for low hunger adds 25 after its video, 20 to 45, and
				// is hidden again.
				Tap(bar, "_hungerRestore");
				game.Frames(2);
				Assert.Equal(45, hunger.Value);
				Assert.False(bar.transform.Find("_hungerRestore").gameObject.activeSelf);
			}
		}

		[Fact]
		public void PauseWindowKeepsItsSettingsAndClosesBackToTheGame()
		{
			using (var game = new GameScene())
			{
				Tap(game.Container.Resolve<UIHudControlsPanel>(), "_pauseButton");
				var pause = game.Container.Resolve<UIPauseView>();
				Assert.True(pause.gameObject.activeSelf);

				// Setting the slider's value fires its change handler, which sets the advert
				// volume and stores Settings.Volume.
				pause.transform.Find("_volume").GetComponent<Slider>().value = 0.3f;
				var vibration = game.Container.Resolve<GameSettings>().Vibration;
				// The button matching the current vibration setting is pressed, so the setting
				// flips whichever way it started.
				Tap(pause, vibration ? "_vibrationOn" : "_vibrationOff");
				// After _graphicsOff, Settings.Graphics is stored as true and _graphicsOn is shown
				// in its place.
				Tap(pause, "_graphicsOff");
				Assert.Equal(0.3f, game.Container.Resolve<AdvertiseShow>().GetVolume());
				Assert.NotEqual(vibration, game.Container.Resolve<GameSettings>().Vibration);
				var data = game.Container.Resolve<IDataService>();
				Assert.Equal(0.3f, data.GetFloat("Settings.Volume"));
				Assert.True(data.GetBool("Settings.Graphics"));
				Assert.True(pause.transform.Find("_graphicsOn").gameObject.activeSelf);

				Tap(pause, "_close");
				Assert.False(pause.gameObject.activeSelf);
				// With the pause window closed only one window, the HUD, stays open.
				Assert.Equal(1, game.Container.Resolve<WindowsController>().OpenWindows());
			}
		}

		[Fact]
		public void TheBackKeyOnTheGameOffersToExitAndOkSavesAndQuits()
		{
			using (var game = new GameScene())
			{
				// The name changed in memory makes the save on exit visible in PlayerPrefs.
				game.Container.Resolve<PlayerManager>().GetPlayerJson().Name = "Saved";
				// Releasing Escape acts as the back key; one frame lets the game show the exit
				// prompt.
				Input.ReleaseKey(KeyCode.Escape);
				game.Frames(1);
				var exit = game.Container.Resolve<UIExitFromGameView>();
				Assert.True(exit.gameObject.activeSelf);

				Tap(exit, "_ok");
				// Ok both requests the quit and writes the player, with the changed name, to
				// PlayerPrefs under Player.Data.
				Assert.True(Engine.QuitRequested);
				Assert.Contains("Saved", PlayerPrefs.GetString("Player.Data"));
			}
		}

		[Fact]
		public void ARenamedPlayerIsShownOnTheStatusBar()
		{
			using (var game = new GameScene())
			{
				// The rename popup is opened by firing its manager through the WindowsController.
				game.Container.Resolve<WindowsController>().Window<ChangeNamePopupManager>().Fire();
				var popup = game.Container.Resolve<ChangeNamePopup>();
				popup.transform.Find("_name").GetComponent<InputField>().text = "Robinson";
				Tap(popup, "_accept");

				Assert.False(popup.gameObject.activeSelf);
				Assert.Equal("Robinson", game.Container.Resolve<PlayerManager>().GetPlayerJson().Name);
				// The accepted name reaches both the player data and the status bar's label.
				Assert.Equal("Robinson", game.Container.Resolve<UIHudStatusBar>().transform.Find("_name").GetComponent<Text>().text);
			}
		}

		[Fact]
		public void AGainedItemGoesToTheBackpackAndIsShownOnTheConsole()
		{
			using (var game = new GameScene())
			{
				// Two ropes added by signal join the start kit's 3 in the backpack and are
				// reported on the console.
				game.Container.Resolve<AddItem>().Fire("Rope", 2);

				Assert.Equal(3 + 2, game.Container.Resolve<StackContainer>().Count("Rope"));
				var console = game.Container.Resolve<UIConsoleView>();
				Assert.Equal("Gained Rope x2", console.transform.Find("_text").GetComponent<Text>().text);
				Assert.True(console.transform.Find("_line").gameObject.activeSelf);
			}
		}
	}
}
