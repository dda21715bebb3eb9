using Acme.Gui.Controllers;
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

		private static void Tap(Component view, string button)
		{
			view.transform.Find(button).GetComponent<Button>().onClick.Invoke();
		}
	}
}
