// Stand-in for Zenject.DiContainer (Zenject 5 DI library): bindings with a parent chain, resolution
// (closest container first, List<T> gathers every match up the chain), constructor/field/property/method
// injection and the lifecycle lists a context drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
	public partial class DiContainer
	{
		private const BindingFlags InstanceMembers =
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private readonly List<BindInfo> _bindings = new List<BindInfo>();
		private readonly Dictionary<object, object> _singletons = new Dictionary<object, object>();
		private readonly HashSet<BindInfo> _constructing = new HashSet<BindInfo>();
		private readonly List<object> _injectQueue = new List<object>();

		public DiContainer()
		{
		}

		public DiContainer(DiContainer parentContainer)
		{
			ParentContainer = parentContainer;
		}

		public DiContainer ParentContainer { get; }

		public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
		{
			var info = AddBinding(typeof(TContract));
			info.Contracts.Add(typeof(TContract));
			return new ConcreteIdBinderGeneric<TContract>(info);
		}

		public ConcreteIdBinderGeneric<T> BindInterfacesTo<T>()
		{
			var info = AddBinding(typeof(T));
			info.Contracts.AddRange(typeof(T).GetInterfaces());
			return new ConcreteIdBinderGeneric<T>(info);
		}

		public ConcreteIdBinderGeneric<T> BindInterfacesAndSelfTo<T>()
		{
			var info = AddBinding(typeof(T));
			info.Contracts.AddRange(typeof(T).GetInterfaces());
			info.Contracts.Add(typeof(T));
			return new ConcreteIdBinderGeneric<T>(info);
		}

		public ConcreteIdBinderGeneric<TContract> BindInstance<TContract>(TContract instance)
		{
			return Bind<TContract>().FromInstance(instance);
		}

		/// <summary>Declares a legacy signal: one instance of it in this container.</summary>
		public ConcreteIdBinderGeneric<TSignal> DeclareSignal<TSignal>() where TSignal : SignalBase
		{
			return Bind<TSignal>().AsSingle();
		}

		public T Resolve<T>()
		{
			return (T)Resolve(new InjectContext(typeof(T), null, null, false));
		}

		public T ResolveId<T>(object id)
		{
			return (T)Resolve(new InjectContext(typeof(T), id, null, false));
		}

		/// <summary>Fills the [Inject] fields, properties and methods of an existing object.</summary>
		public void Inject(object injectable)
		{
			InjectMembers(injectable);
		}

		internal void QueueForInject(object instance)
		{
			if (instance != null && !_injectQueue.Contains(instance))
				_injectQueue.Add(instance);
		}

		/// <summary>Injects the queued objects and creates the NonLazy bindings, as a context does after installing.</summary>
		internal void ResolveRoots()
		{
			while (_injectQueue.Count > 0)
				InjectMembers(_injectQueue[0]);
			foreach (var info in _bindings.ToList())
			{
				if (info.NonLazy)
					GetInstance(info, new InjectContext(info.Contracts[0], info.Id, null, false));
			}
		}

		/// <summary>The instances of every binding of T made in this container (not its parents), in binding order.</summary>
		internal List<T> ResolveAllLocal<T>()
		{
			return _bindings.Where(x => x.Contracts.Contains(typeof(T)) && x.WhenInjectedInto == null)
				.Select(x => (T)GetInstance(x, new InjectContext(typeof(T), x.Id, null, false)))
				.ToList();
		}

		internal object Resolve(InjectContext context)
		{
			var type = context.MemberType;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return ResolveList(type, context);
			if (type == typeof(DiContainer) && context.Identifier == null)
				return this;

			for (var container = this; container != null; container = container.ParentContainer)
			{
				// Of several matches, the ones with a condition (WhenInjectedInto) are the more specific.
				var matches = container.Matches(context);
				var conditional = matches.Where(x => x.WhenInjectedInto != null).ToList();
				if (matches.Count > 1 && conditional.Count > 0)
					matches = conditional;
				if (matches.Count == 1)
					return GetInstance(matches[0], context);
				if (matches.Count > 1)
					throw new ZenjectException("Found multiple matches when only one was expected for type '"
						+ type.Name + "'" + Describe(context));
			}
			if (context.Optional)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			throw new ZenjectException("Unable to resolve type '" + type.Name + "'" + Describe(context));
		}

		private object ResolveList(Type listType, InjectContext context)
		{
			var elementType = listType.GetGenericArguments()[0];
			var list = (IList)Activator.CreateInstance(listType);
			var elementContext = new InjectContext(elementType, context.Identifier, context.ObjectType, true);
			for (var container = this; container != null; container = container.ParentContainer)
			{
				foreach (var info in container.Matches(elementContext))
					list.Add(GetInstance(info, elementContext));
			}
			return list;
		}

		private List<BindInfo> Matches(InjectContext context)
		{
			return _bindings.Where(x => x.Contracts.Contains(context.MemberType)
				&& Equals(x.Id, context.Identifier)
				&& (x.WhenInjectedInto == null
					|| (context.ObjectType != null && x.WhenInjectedInto.IsAssignableFrom(context.ObjectType))))
				.ToList();
		}

		private static string Describe(InjectContext context)
		{
			return (context.Identifier == null ? "" : " with ID '" + context.Identifier + "'")
				+ (context.ObjectType == null ? "" : " while building object with type '" + context.ObjectType.Name + "'");
		}

		private BindInfo AddBinding(Type concreteType)
		{
			var info = new BindInfo(this) { ConcreteType = concreteType };
			_bindings.Add(info);
			return info;
		}

		private object GetInstance(BindInfo info, InjectContext context)
		{
			if (info.Source == BindSource.Instance)
			{
				info.Owner.LazyInject(info.Instance);
				return info.Instance;
			}
			if (!info.Single)
				return Create(info, context, x => { });
			var key = info.SingletonKey();
			if (!info.Owner._singletons.TryGetValue(key, out var single))
				single = Create(info, context, x => info.Owner._singletons[key] = x);
			return single;
		}

		/// <summary>
		/// Makes the binding's instance in the container that owns the binding; the instance is stored
		/// (keep) before its members are injected, so members may depend on each other in a circle.
		/// </summary>
		private object Create(BindInfo info, InjectContext context, Action<object> keep)
		{
			var owner = info.Owner;
			if (!owner._constructing.Add(info))
				throw new ZenjectException("Found circular dependency when creating type '" + info.ConcreteType.Name + "'");
			object instance;
			try
			{
				switch (info.Source)
				{
					case BindSource.Method:
						instance = info.Method(context);
						break;
					case BindSource.Factory:
						instance = info.FactoryCreate(owner.Instantiate(info.FactoryType));
						break;
					case BindSource.NewPrefab:
						instance = owner.CreateFromPrefab(info);
						break;
					default:
						instance = owner.Construct(info.ConcreteType);
						break;
				}
			}
			finally
			{
				owner._constructing.Remove(info);
			}
			keep(instance);
			if (info.Source == BindSource.New)
				owner.InjectMembers(instance);
			return instance;
		}

		private void LazyInject(object instance)
		{
			if (_injectQueue.Contains(instance))
				InjectMembers(instance);
		}

		/// <summary>Builds the type with its constructor, then injects its members.</summary>
		private object Instantiate(Type type)
		{
			var instance = Construct(type);
			InjectMembers(instance);
			return instance;
		}

		private object Construct(Type type)
		{
			if (type.IsAbstract || type.IsInterface)
				throw new ZenjectException("Cannot instantiate abstract type '" + type.Name + "'");
			var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			var constructor = constructors.FirstOrDefault(x => x.IsDefined(typeof(InjectAttribute), false))
				?? constructors.Where(x => x.IsPublic).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault()
				?? constructors.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			if (constructor == null)
				return Activator.CreateInstance(type);
			var args = constructor.GetParameters().Select(x => ResolveMember(x.ParameterType,
				x.GetCustomAttribute<InjectAttribute>(), type, x.HasDefaultValue, x.DefaultValue)).ToArray();
			try
			{
				return constructor.Invoke(args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private object ResolveMember(Type type, InjectAttribute attribute, Type objectType, bool optional,
			object defaultValue = null)
		{
			var id = attribute == null ? null : attribute.Id;
			var value = Resolve(new InjectContext(type, id, objectType, optional));
			return value == null && optional ? defaultValue : value;
		}

		/// <summary>Fills [Inject] fields and properties (base class first), then calls [Inject] methods (base class first).</summary>
		private void InjectMembers(object instance)
		{
			_injectQueue.Remove(instance);
			var type = instance.GetType();
			var chain = new List<Type>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				chain.Insert(0, t);
			foreach (var t in chain)
			{
				foreach (var field in t.GetFields(InstanceMembers))
				{
					// Fields and properties are resolved as required, whatever the attribute
					// holds, so an unbound one throws here; Zenject lets an optional inject leave
					// the member unset instead.
					var attribute = field.GetCustomAttribute<InjectAttribute>();
					if (attribute != null)
						field.SetValue(instance, ResolveMember(field.FieldType, attribute, type, false));
				}
				foreach (var property in t.GetProperties(InstanceMembers))
				{
					var attribute = property.GetCustomAttribute<InjectAttribute>();
					if (attribute != null)
						property.SetValue(instance, ResolveMember(property.PropertyType, attribute, type, false));
				}
			}
			foreach (var t in chain)
			{
				foreach (var method in t.GetMethods(InstanceMembers).Where(x => x.IsDefined(typeof(InjectAttribute), false)))
				{
					var args = method.GetParameters().Select(x => ResolveMember(x.ParameterType,
						x.GetCustomAttribute<InjectAttribute>(), type, x.HasDefaultValue, x.DefaultValue)).ToArray();
					try
					{
						method.Invoke(instance, args);
					}
					catch (TargetInvocationException e)
					{
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
			}
		}
	}
}
