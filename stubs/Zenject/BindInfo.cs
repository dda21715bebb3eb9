// Stand-in for Zenject's binding record (Zenject 5 DI library): contracts, id, where the instance
// comes from, its scope and condition, as set by the fluent binder.
using System;
using System.Collections.Generic;

namespace Zenject
{
	internal enum BindSource
	{
		New,
		Instance,
		Method,
		Factory,
		NewPrefab
	}

	internal class BindInfo
	{
		public BindInfo(DiContainer owner)
		{
			Owner = owner;
		}

		public DiContainer Owner { get; }
		public List<Type> Contracts { get; } = new List<Type>();
		public object Id { get; set; }
		public Type ConcreteType { get; set; }
		public BindSource Source { get; set; }
		public bool Single { get; set; }
		public Func<InjectContext, object> Method { get; set; }
		public object Instance { get; set; }
		public Type FactoryType { get; set; }
		public Func<object, object> FactoryCreate { get; set; }
		public object Prefab { get; set; }
		public Type WhenInjectedInto { get; set; }
		public bool NonLazy { get; set; }

		/// <summary>AsSingle shares one instance per concrete type and source across the container.</summary>
		public object SingletonKey()
		{
			object source;
			switch (Source)
			{
				case BindSource.Instance: source = Instance; break;
				case BindSource.Method: source = Method; break;
				case BindSource.Factory: source = FactoryType; break;
				case BindSource.NewPrefab: source = Prefab; break;
				default: source = BindSource.New; break;
			}
			return (ConcreteType, source);
		}
	}
}
