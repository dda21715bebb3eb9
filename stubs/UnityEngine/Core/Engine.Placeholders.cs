// Engine stand-in internals (not in Unity): the blank placeholders that stand for the references a scene,
// prefab or asset would have set in the editor. A null serialized field of a concrete Component type gets a
// new child GameObject (named after the field) holding that component, a GameObject field an empty child, a
// ScriptableObject field the asset of its type, a [Serializable] class, list or array field a new (empty)
// instance, as Unity's deserializer never leaves one null, and the entries of a list their references; a
// component whose JSON (<TypeName>.json in the assets folder) exists gets the values it holds first;
// filled recursively, each type once on a path, to a fixed depth.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		private const int MaxFillDepth = 6;

		/// <summary>Fills a ScriptableObject read from JSON (an element of an asset's list) as an asset.</summary>
		internal static void FillAsset(ScriptableObject asset)
		{
			_assetDepth++;
			try
			{
				Fill(asset, new List<Type>(), 0);
			}
			finally
			{
				_assetDepth--;
			}
		}

		private static void FillHierarchy(GameObject go, List<Type> path, int depth)
		{
			foreach (Component c in go._components.ToArray())
				if (!(c is Transform))
					Fill(c, path, depth);
		}

		private static void Fill(Object owner, List<Type> path, int depth)
		{
			if (depth >= MaxFillDepth)
				return;
			path.Add(owner.GetType());
			try
			{
				foreach (FieldInfo f in SerializedFields(owner.GetType()))
				{
					if (f.GetValue(owner) is System.Collections.IList entries && !(entries is Array && f.FieldType.GetElementType().IsPrimitive))
						foreach (object entry in entries)
							if (entry != null && !(entry is Object) && IsSerializableClass(entry.GetType()))
								FillEntry(entry, owner, path, depth);
					if (f.GetValue(owner) != null)
						continue;
					Type type = f.FieldType;
					if (type == typeof(GameObject))
						f.SetValue(owner, NewChild(owner, f.Name));
					else if (typeof(Component).IsAssignableFrom(type))
					{
						if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || path.Contains(type))
							continue;
						GameObject child = NewChild(owner, f.Name);
						Component part = AddComponent(child, type);
						LoadValues(part);
						f.SetValue(owner, part);
						FillHierarchy(child, path, depth + 1);
					}
					else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject))
						f.SetValue(owner, Asset(type));
					else if (type.IsArray)
						f.SetValue(owner, Array.CreateInstance(type.GetElementType(), 0));
					else if (IsSerializableClass(type))
						f.SetValue(owner, Activator.CreateInstance(type));
				}
			}
			finally
			{
				path.RemoveAt(path.Count - 1);
			}
		}

		/// <summary>A [Serializable] entry of an owner's list: its null object references, as the editor sets them.</summary>
		private static void FillEntry(object entry, Object owner, List<Type> path, int depth)
		{
			foreach (FieldInfo f in SerializedFields(entry.GetType()))
			{
				if (f.GetValue(entry) != null)
					continue;
				Type type = f.FieldType;
				if (type == typeof(GameObject))
					f.SetValue(entry, NewChild(owner, f.Name));
				else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && !path.Contains(type))
				{
					GameObject child = NewChild(owner, f.Name);
					f.SetValue(entry, AddComponent(child, type));
					FillHierarchy(child, path, depth + 1);
				}
				else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject))
					f.SetValue(entry, Asset(type));
			}
		}

		private static bool IsSerializableClass(Type type)
		{
			if (type.IsGenericType)
				return type.GetGenericTypeDefinition() == typeof(List<>);
			return type.IsClass && !type.IsAbstract && type.IsSerializable && type != typeof(object)
				&& !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
		}

		/// <summary>A child of a component's GameObject, or for a ScriptableObject a new root prefab GameObject.</summary>
		private static GameObject NewChild(Object owner, string name)
		{
			if (owner is Component component)
			{
				var go = new GameObject(name);
				go.transform.SetParent(component.transform, false);
				return go;
			}
			_assetDepth++;
			try
			{
				return new GameObject(name);
			}
			finally
			{
				_assetDepth--;
			}
		}
	}
}
