// Engine stand-in internals (not in Unity): Instantiate - clones a GameObject hierarchy with its components
// (serialized fields copied, references inside the clone remapped, [Serializable] objects and lists copied),
// then Awake/OnEnable run if the clone is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Engine
	{
		private sealed class CloneContext
		{
			public readonly Dictionary<Object, Object> Map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			public readonly Dictionary<object, object> Plain = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			public readonly List<(Component source, Component copy)> Components = new List<(Component, Component)>();
		}

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var context = new CloneContext();
			if (original is ScriptableObject so)
			{
				ScriptableObject copy = NewScriptableObject(so.GetType());
				CopyFields(so, copy, context);
				copy.name = so.name + "(Clone)";
				WakeScriptableObject(copy);
				return copy;
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				throw new ArgumentException($"Instantiate of {original.GetType().Name} is not supported by the engine stand-in.");
			BeginDefer();
			try
			{
				GameObject root = CloneTree(source, context);
				foreach ((Component from, Component to) in context.Components)
					CopyComponent(from, to, context);
				root.name = source.name + "(Clone)";
				Transform t = root.transform;
				if (position.HasValue)
				{
					t.SetParent(parent, false);
					t.position = position.Value;
					t.rotation = rotation ?? Quaternion.identity;
				}
				else if (parent == null || worldSpace)
				{
					t.localPosition = source.transform.position;
					t.localRotation = source.transform.rotation;
					t.SetParent(parent, true);
				}
				else
					t.SetParent(parent, false);
				foreach ((Component _, Component copy) in context.Components)
					Refresh(copy);
			}
			finally
			{
				EndDefer();
			}
			return context.Map[original];
		}

		private static GameObject CloneTree(GameObject source, CloneContext context)
		{
			var copy = new GameObject(source.name)
			{
				_activeSelf = source._activeSelf,
				tag = source.tag,
				layer = source.layer,
				hideFlags = source.hideFlags,
				isStatic = source.isStatic
			};
			if (source.transform is RectTransform)
				MakeRect(copy);
			context.Map[source] = copy;
			foreach (Component c in source._components.ToArray())
			{
				if (c._destroyed)
					continue;
				Component to = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
				{
					to._gameObject = copy;
					copy._components.Add(to);
				}
				context.Map[c] = to;
				context.Components.Add((c, to));
			}
			foreach (Transform child in source.transform._children)
			{
				GameObject childCopy = CloneTree(child.gameObject, context);
				childCopy.transform._parent = copy.transform;
				copy.transform._children.Add(childCopy.transform);
			}
			return copy;
		}

		private static void CopyComponent(Component from, Component to, CloneContext context)
		{
			if (from is Transform ft)
			{
				var tt = (Transform)to;
				tt._localPosition = ft._localPosition;
				tt._localRotation = ft._localRotation;
				tt._localScale = ft._localScale;
				if (ft is RectTransform fr && tt is RectTransform tr)
				{
					tr._anchorMin = fr._anchorMin;
					tr._anchorMax = fr._anchorMax;
					tr._pivot = fr._pivot;
					tr._sizeDelta = fr._sizeDelta;
				}
			}
			if (from is Behaviour fb)
				((Behaviour)to)._enabled = fb._enabled;
			CopyFields(from, to, context);
		}

		private static void CopyFields(object from, object to, CloneContext context)
		{
			foreach (FieldInfo f in CloneFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), context));
		}

		private static object CopyValue(object value, CloneContext context)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return context.Map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Delegate _:
					return null;
				case string _:
					return value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(decimal))
				return value;
			if (context.Plain.TryGetValue(value, out object done))
				return done;
			if (value is Array array)
			{
				Type element = t.GetElementType();
				Array copy = Array.CreateInstance(element, typeof(Delegate).IsAssignableFrom(element) ? 0 : array.Length);
				context.Plain[value] = copy;
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), context), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				context.Plain[value] = copy;
				if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
					foreach (object item in (IList)value)
						copy.Add(CopyValue(item, context));
				return copy;
			}
			// Dictionaries are copied entry by entry in this stub; Unity's serializer does not
			// handle dictionaries, so its Instantiate does not carry them over.
			if (value is IDictionary dictionary && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = (IDictionary)Activator.CreateInstance(t);
				context.Plain[value] = copy;
				foreach (DictionaryEntry entry in dictionary)
					copy[CopyValue(entry.Key, context)] = CopyValue(entry.Value, context);
				return copy;
			}
			if (t.IsValueType)
			{
				object boxed = RuntimeHelpers.GetObjectValue(value);
				if (!IsEngineType(t))
					CopyFields(value, boxed, context);
				return boxed;
			}
			object instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: RuntimeHelpers.GetUninitializedObject(t);
			context.Plain[value] = instance;
			CopyFields(value, instance, context);
			return instance;
		}
	}
}
