// Stand-in for Zenject.Context (Zenject 5 DI library): the part ProjectContext and SceneContext share.
// It runs the installers, injects the given objects, creates the NonLazy bindings, then drives the
// IInitializable, ITickable and IDisposable bindings of its own container.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
	public abstract class Context : MonoBehaviour
	{
		private List<IInitializable> _initializables;
		private List<ITickable> _tickables;
		private List<IDisposable> _disposables;
		private bool _initialized;

		public DiContainer Container { get; private set; }

		protected void Install(DiContainer container, IEnumerable<IInstaller> installers, IEnumerable<MonoBehaviour> injectables)
		{
			Container = container;
			foreach (var injectable in injectables)
				container.QueueForInject(injectable);
			foreach (var installer in installers)
			{
				container.Inject(installer);
				installer.InstallBindings();
			}
			container.ResolveRoots();
			_initializables = container.ResolveAllLocal<IInitializable>();
			_tickables = container.ResolveAllLocal<ITickable>();
			_disposables = container.ResolveAllLocal<IDisposable>();
		}

		/// <summary>Calls Initialize on every IInitializable binding, in binding order, once.</summary>
		protected void InitializeAll()
		{
			if (_initialized || _initializables == null)
				return;
			_initialized = true;
			foreach (var initializable in _initializables)
				initializable.Initialize();
		}

		protected void Update()
		{
			if (!_initialized)
				return;
			foreach (var tickable in _tickables)
				tickable.Tick();
		}

		protected void OnDestroy()
		{
			if (_disposables == null)
				return;
			var disposables = _disposables;
			_disposables = null;
			foreach (var disposable in disposables)
				disposable.Dispose();
		}
	}
}
