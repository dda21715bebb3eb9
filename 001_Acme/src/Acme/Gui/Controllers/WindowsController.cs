using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using UnityEngine;
using Zenject;

namespace Acme.Gui.Controllers
{
	/// <summary>
	/// The stack of open windows. Opening a window resolves its manager, hands it the parameter
	/// (IOpen), covers the window on top (a popup leaves it visible but not listening, any other
	/// window hides it) and shows the new one. OnBack closes the top window and gives the one below
	/// back its listening (and its view, if it was hidden). The bottom window (the HUD) stays.
	/// </summary>
	public class WindowsController : ITickable
	{
		private readonly DiContainer _container;
		private readonly List<Entry> _stack = new List<Entry>();
		private bool _back;

		public WindowsController(DiContainer container, OnBack onBack)
		{
			_container = container;
			onBack.Listen(Back);
		}

		public OpenSignal<TWindow> Window<TWindow>() where TWindow : AbstractWindowManager
		{
			return new OpenSignal<TWindow>(this);
		}

		public OpenSignal<TWindow, TParam> Window<TWindow, TParam>() where TWindow : AbstractWindowManager, IOpen<TParam>
		{
			return new OpenSignal<TWindow, TParam>(this);
		}

		public int OpenWindows()
		{
			return _stack.Count;
		}

		internal void Open<TWindow>(Action<TWindow> open) where TWindow : AbstractWindowManager
		{
			var window = _container.Resolve<TWindow>();
			if (_stack.Exists(x => x.Window == window))
			{
				// Reopening a window below returns to it: the windows over it close first, then it
				// closes itself and opens again with the new value.
				while (Top.Window != window)
					CloseTop();
				window.Hide(null);
				_stack.RemoveAt(_stack.Count - 1);
			}
			else if (Top != null)
			{
				Cover(Top, window is IPopUp);
			}

			if (open != null)
				open(window);
			_stack.Add(new Entry(window));
			window.Show();
		}

		public void Tick()
		{
			// A popup on top that hid itself (the map's exit prompt) is closed: the one below comes back.
			// A root window that hides itself on its way out of the scene is left to go.
			if (_stack.Count > 1 && Top.Window is IPopUp && !Top.Window.View.gameObject.activeSelf)
				CloseTop();
			// The device back key runs the close hook of the window on top in the frame after its release,
			// so the HUD, which offers to exit on a release when it is alone, lets that release pass.
			if (_back && _stack.Count > 1)
				Top.Window.View.Close();
			_back = _stack.Count > 1 && Input.GetKeyUp(KeyCode.Escape);
		}

		private Entry Top
		{
			get { return _stack.Count == 0 ? null : _stack[_stack.Count - 1]; }
		}

		private void Back()
		{
			if (_stack.Count > 1)
				CloseTop();
		}

		private static void Cover(Entry entry, bool byPopup)
		{
			entry.Hidden = !byPopup;
			if (byPopup)
				entry.Window.Unlisten();
			else
				entry.Window.Hide(null);
		}

		private void CloseTop()
		{
			var top = Top;
			_stack.RemoveAt(_stack.Count - 1);
			top.Window.Hide(null);

			var below = Top;
			if (below == null)
				return;
			if (below.Hidden)
				below.Window.Show();
			else
				below.Window.Listen();
			below.Hidden = false;
		}

		private class Entry
		{
			public readonly AbstractWindowManager Window;
			public bool Hidden;

			public Entry(AbstractWindowManager window)
			{
				Window = window;
			}
		}
	}
}
