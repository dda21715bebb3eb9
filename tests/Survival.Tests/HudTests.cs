using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Controllers;
using Survival.Models;
using Survival.Views.Panels;
using Survival.Signals;
using Survival.Views;
using Survival.Views.UIView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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
				var open = windows.OpenWindows();
				game.Container.Resolve<Damage>().Fire("Shark", 60);
				game.Frames(1);

				var alert = game.Container.Resolve<UIHpAlertView>();
				Assert.True(alert.gameObject.activeSelf);
				Assert.Equal("40", alert.transform.Find("_hpText").GetComponent<Text>().text);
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
				hunger.Timer = hunger.Period;
				game.Frames(2);
				Assert.Equal(new[] { "Hunger.Low Timer" }, warnings);

				var bar = game.Container.Resolve<UIHudStatusBar>();
				Assert.True(bar.transform.Find("_hungerRestore").gameObject.activeSelf);
				Tap(bar, "_hungerRestore");
				game.Frames(2);
				Assert.Equal(45, hunger.Value);
				Assert.False(bar.transform.Find("_hungerRestore").gameObject.activeSelf);
			}
		}

		private static void Tap(Component view, string button)
		{
			view.transform.Find(button).GetComponent<Button>().onClick.Invoke();
		}
	}
}
