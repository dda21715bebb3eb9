/*
 * Drives a window stack through the game's WindowsController: a plain root window, a main window
 * marked IRootWindow, then an attention popup, each opened by firing its window signal. Both test
 * windows derive from LoggedWindow, which appends "<type name> listen" or "unlisten" to one shared
 * WindowLog. The final log therefore shows that only the top window listens, and that on each
 * change the old top unlistens before the new one listens.
 */
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Views.UIView;
using Survival.Windows;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
	public class WindowStackTests
	{
		[Fact]
		public void PopupOpensOverAWindowAndBackReturns()
		{
			using (var game = new GameScene())
			{
				var log = new WindowLog();
				var popupView = game.Container.Resolve<UIAlertAttentionPopup>();
				game.Container.BindInstance(log);
				// Both window constructors take a PlainView, so one scene view is bound for the
				// two of them.
				game.Container.BindInstance(Engine.SceneObject<PlainView>());
				game.Container.Bind<RootWindow>().AsSingle();
				game.Container.Bind<MainWindow>().AsSingle();
				var windows = game.Container.Resolve<WindowsController>();

				windows.Window<RootWindow>().Fire();
				windows.Window<MainWindow>().Fire();
				windows.Window<AlertAttentionPopupManager, string>().Fire("NoInternet");
				// Over the HUD, the window the game opens on.
				Assert.Equal(4, windows.OpenWindows());
				Assert.True(popupView.gameObject.activeSelf);

				// The device back key closes the popup through its close hook (OnBack).
				Input.ReleaseKey(KeyCode.Escape);
				game.Frames(2);
				Assert.False(popupView.gameObject.activeSelf);
				// Only the popup is gone: the count drops from 4 to 3 and MainWindow listens
				// again.
				Assert.Equal(3, windows.OpenWindows());

				var back = game.Container.Resolve<OnBack>();
				back.Fire();

				// OnBack closes MainWindow, leaving RootWindow and the window the game opens on.
				Assert.Equal(2, windows.OpenWindows());
				Assert.Equal(new[]
				{
					"RootWindow listen",
					"RootWindow unlisten", "MainWindow listen",
					"MainWindow unlisten",
					"MainWindow listen",
					"MainWindow unlisten", "RootWindow listen"
				}, log.Lines);
			}
		}

		public class PlainView : AbstractWindowPrefab
		{
		}

		public class WindowLog
		{
			public readonly List<string> Lines = new List<string>();
		}

		public abstract class LoggedWindow : AbstractWindowManager
		{
			private readonly WindowLog _log;

			protected LoggedWindow(PlainView view, WindowLog log) : base(view)
			{
				_log = log;
			}

			public override void Listen()
			{
				_log.Lines.Add(GetType().Name + " listen");
			}

			public override void Unlisten()
			{
				_log.Lines.Add(GetType().Name + " unlisten");
			}
		}

		public class RootWindow : LoggedWindow
		{
			public RootWindow(PlainView view, WindowLog log) : base(view, log)
			{
			}
		}

		public class MainWindow : LoggedWindow, IRootWindow
		{
			public MainWindow(PlainView view, WindowLog log) : base(view, log)
			{
			}
		}
	}
}
