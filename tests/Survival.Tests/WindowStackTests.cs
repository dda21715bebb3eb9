using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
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
				game.Container.BindInstance(log);
				game.Container.BindInstance(Engine.SceneObject<PlainView>());
				game.Container.Bind<RootWindow>().AsSingle();
				game.Container.Bind<MainWindow>().AsSingle();
				game.Container.Bind<Popup>().AsSingle();
				var windows = game.Container.Resolve<WindowsController>();
				var back = game.Container.Resolve<OnBack>();

				windows.Window<RootWindow>().Fire();
				windows.Window<MainWindow>().Fire();
				windows.Window<Popup, string>().Fire("NoInternet");
				Assert.Equal(3, windows.OpenWindows());
				back.Fire();
				back.Fire();
				back.Fire();

				Assert.Equal(1, windows.OpenWindows());
				Assert.Equal(new[]
				{
					"RootWindow listen",
					"RootWindow unlisten", "MainWindow listen",
					"MainWindow unlisten", "Popup open NoInternet", "Popup listen",
					"Popup unlisten", "MainWindow listen",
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
			protected readonly List<string> Log;

			protected LoggedWindow(PlainView view, WindowLog log) : base(view)
			{
				Log = log.Lines;
			}

			public override void Listen()
			{
				Log.Add(GetType().Name + " listen");
			}

			public override void Unlisten()
			{
				Log.Add(GetType().Name + " unlisten");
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

		public class Popup : LoggedWindow, IOpen<string>, IPopUp
		{
			public Popup(PlainView view, WindowLog log) : base(view, log)
			{
			}

			public void Open(string value)
			{
				Log.Add("Popup open " + value);
			}
		}
	}
}
