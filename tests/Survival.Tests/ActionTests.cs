using Acme.Gui.Controllers;
using Survival.Views;
using Survival.Views.UIView;
using Survival.Windows;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Xunit.Abstractions;

namespace Survival.Tests
{
	public class ActionTests
	{
		private readonly ITestOutputHelper _out;
		public ActionTests(ITestOutputHelper o) { _out = o; }

		/// <summary>The game with its HUD open (the bottom window, whose controls drive the player).</summary>
		private static UIHudControlsPanel OpenHud(GameScene game)
		{
			game.Container.Resolve<WindowsController>().Window<HudPanelManager>().Fire();
			game.Frames(1);
			return game.Container.Resolve<UIHudControlsPanel>();
		}

		private static void Hold(UIHudControlsPanel controls, Vector2 position)
		{
			var touch = new PointerEventData(null) { position = position };
			controls.MoveTouchpad.OnPointerDown(touch);
			controls.MoveTouchpad.OnDrag(touch);
		}

		[Fact]
		public void TheStickWalksThePlayerAndTheTouchpadTurnsHim()
		{
			using (var game = new GameScene())
			{
				var controls = OpenHud(game);
				var player = game.Container.Resolve<Movement>();

				Hold(controls, new Vector2(0f, 160f));
				game.Frames(30);
				controls.MoveTouchpad.OnPointerUp(null);
				Assert.InRange(player.Position.z, 0.9f, 1.1f);

				controls.LookTouchpad.OnDrag(new PointerEventData(null) { delta = new Vector2(50f, 0f) });
				game.Frames(10);
				controls.LookTouchpad.OnEndDrag(null);
				game.Frames(1);
				_out.WriteLine("rot " + player.transform.eulerAngles + " pos " + player.Position);
				Assert.InRange(player.transform.eulerAngles.y, 45f, 120f);
			}
		}

		[Fact]
		public void InTheWaterThePlayerSwimsSlower()
		{
			using (var game = new GameScene())
			{
				var controls = OpenHud(game);
				var player = game.Container.Resolve<Movement>();
				player.SetPosition(new Vector3(10f, 0f, 0f));
				game.Frames(30);
				_out.WriteLine("pos " + player.Position + " swim " + player.IsSwimming());
				Assert.True(player.IsSwimming());

				Hold(controls, new Vector2(0f, 160f));
				game.Frames(60);
				_out.WriteLine("pos " + player.Position + " swim " + player.IsSwimming());
				Assert.InRange(player.Position.z, 0.9f, 1.1f);
			}
		}
	}
}
