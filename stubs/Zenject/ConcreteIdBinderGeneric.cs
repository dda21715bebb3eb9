// Stand-in for Zenject's fluent binder (Zenject 5 DI library): Bind<T>() and its chain
// (WithId, To, From..., AsSingle, WhenInjectedInto, NonLazy), all writing one binding record.
using System;

namespace Zenject
{
	public partial class ConcreteIdBinderGeneric<TContract>
	{
		internal ConcreteIdBinderGeneric(BindInfo info)
		{
			Info = info;
		}

		internal BindInfo Info { get; }

		public ConcreteIdBinderGeneric<TContract> WithId(object id)
		{
			Info.Id = id;
			return this;
		}

		public ConcreteIdBinderGeneric<TConcrete> To<TConcrete>() where TConcrete : TContract
		{
			Info.ConcreteType = typeof(TConcrete);
			return new ConcreteIdBinderGeneric<TConcrete>(Info);
		}

		public ConcreteIdBinderGeneric<TContract> FromInstance(TContract instance)
		{
			Info.Source = BindSource.Instance;
			Info.Instance = instance;
			Info.ConcreteType = instance == null ? typeof(TContract) : instance.GetType();
			Info.Owner.QueueForInject(instance);
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> FromMethod(Func<InjectContext, TContract> method)
		{
			Info.Source = BindSource.Method;
			Info.Method = context => method(context);
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> FromFactory<TFactory>() where TFactory : IFactory<TContract>
		{
			Info.Source = BindSource.Factory;
			Info.FactoryType = typeof(TFactory);
			Info.FactoryCreate = factory => ((TFactory)factory).Create();
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> AsSingle()
		{
			Info.Single = true;
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> WhenInjectedInto<T>()
		{
			Info.WhenInjectedInto = typeof(T);
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> NonLazy()
		{
			Info.NonLazy = true;
			return this;
		}
	}
}
