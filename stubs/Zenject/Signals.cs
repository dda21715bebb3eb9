// Stand-in for Zenject's legacy signals (Zenject 5 DI library): Signal<TDerived> up to three parameters.
// A signal is a plain object bound in a container (DeclareSignal); Listen adds a handler (twice is an
// error), Unlisten removes it (absent is an error), Fire calls the handlers present when it starts, so a
// handler may Unlisten itself or others while the signal fires.
using System;
using System.Collections.Generic;

namespace Zenject
{
	public abstract class SignalBase
	{
		private readonly List<Delegate> _listeners = new List<Delegate>();

		public int NumListeners
		{
			get { return _listeners.Count; }
		}

		protected void AddListener(Delegate listener)
		{
			if (_listeners.Contains(listener))
				throw new ZenjectException("Tried to add method '" + listener.Method.Name + "' to signal '"
					+ GetType().Name + "' but it has already been added");
			_listeners.Add(listener);
		}

		protected void RemoveListener(Delegate listener)
		{
			if (!_listeners.Remove(listener))
				throw new ZenjectException("Tried to remove method '" + listener.Method.Name + "' from signal '"
					+ GetType().Name + "' without adding it first");
		}

		protected Delegate[] CurrentListeners()
		{
			return _listeners.ToArray();
		}
	}

	public abstract class Signal<TDerived> : SignalBase where TDerived : Signal<TDerived>
	{
		public void Listen(Action listener)
		{
			AddListener(listener);
		}

		public void Unlisten(Action listener)
		{
			RemoveListener(listener);
		}

		public void Fire()
		{
			foreach (var listener in CurrentListeners())
				((Action)listener)();
		}
	}

	public abstract class Signal<TParam1, TDerived> : SignalBase where TDerived : Signal<TParam1, TDerived>
	{
		public void Listen(Action<TParam1> listener)
		{
			AddListener(listener);
		}

		public void Unlisten(Action<TParam1> listener)
		{
			RemoveListener(listener);
		}

		public void Fire(TParam1 p1)
		{
			foreach (var listener in CurrentListeners())
				((Action<TParam1>)listener)(p1);
		}
	}

	public abstract class Signal<TParam1, TParam2, TDerived> : SignalBase
		where TDerived : Signal<TParam1, TParam2, TDerived>
	{
		public void Listen(Action<TParam1, TParam2> listener)
		{
			AddListener(listener);
		}

		public void Unlisten(Action<TParam1, TParam2> listener)
		{
			RemoveListener(listener);
		}

		public void Fire(TParam1 p1, TParam2 p2)
		{
			foreach (var listener in CurrentListeners())
				((Action<TParam1, TParam2>)listener)(p1, p2);
		}
	}

	public abstract class Signal<TParam1, TParam2, TParam3, TDerived> : SignalBase
		where TDerived : Signal<TParam1, TParam2, TParam3, TDerived>
	{
		public void Listen(Action<TParam1, TParam2, TParam3> listener)
		{
			AddListener(listener);
		}

		public void Unlisten(Action<TParam1, TParam2, TParam3> listener)
		{
			RemoveListener(listener);
		}

		public void Fire(TParam1 p1, TParam2 p2, TParam3 p3)
		{
			foreach (var listener in CurrentListeners())
				((Action<TParam1, TParam2, TParam3>)listener)(p1, p2, p3);
		}
	}
}
