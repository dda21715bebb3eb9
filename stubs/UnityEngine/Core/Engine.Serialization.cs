// Engine stand-in internals (not in Unity): which fields the engine serializes (public or [SerializeField],
// not static/readonly/[NonSerialized], of a serializable type), shared by JsonUtility, Instantiate and the
// placeholders; the engine's own types (UnityEngine.*, TMPro) keep all their fields, as native objects do.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<Type, FieldInfo[]> _serializedFields = new Dictionary<Type, FieldInfo[]>();
		private static readonly Dictionary<Type, FieldInfo[]> _cloneFields = new Dictionary<Type, FieldInfo[]>();

		private static readonly HashSet<Type> _coreTypes = new HashSet<Type>
		{
			typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
			typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(object), typeof(ValueType)
		};

		/// <summary>The fields Unity serializes for a type, own and inherited (base types first).</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (_serializedFields.TryGetValue(type, out FieldInfo[] cached))
				return cached;
			var list = new List<FieldInfo>();
			foreach (Type level in Levels(type))
				foreach (FieldInfo f in level.GetFields(InstanceFields))
					if (IsSerializedField(f))
						list.Add(f);
			return _serializedFields[type] = list.ToArray();
		}

		/// <summary>The fields Instantiate copies: serialized fields, and every field of the engine's own types.</summary>
		internal static FieldInfo[] CloneFields(Type type)
		{
			if (_cloneFields.TryGetValue(type, out FieldInfo[] cached))
				return cached;
			var list = new List<FieldInfo>();
			foreach (Type level in Levels(type))
				foreach (FieldInfo f in level.GetFields(InstanceFields))
					if (IsEngineType(level) ? !f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType) : IsSerializedField(f))
						list.Add(f);
			return _cloneFields[type] = list.ToArray();
		}

		private static IEnumerable<Type> Levels(Type type)
		{
			var levels = new List<Type>();
			for (Type t = type; t != null && !_coreTypes.Contains(t); t = t.BaseType)
				levels.Insert(0, t);
			return levels;
		}

		private static bool IsSerializedField(FieldInfo f)
			=> !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
				&& IsSerializableType(f.FieldType);

		/// <summary>The engine's own types (not scripts): all their state is kept, as the native engine does.</summary>
		internal static bool IsEngineType(Type t)
		{
			string ns = t.Namespace ?? string.Empty;
			return t.Assembly == typeof(Object).Assembly && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "TMPro");
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
				return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.ContainsGenericParameters)
				return false;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsElementType(t.GetGenericArguments()[0]);
			if (t.IsAbstract || t.IsInterface)
				return false;
			if (IsEngineType(t))
				return true;
			if (t.Assembly == typeof(object).Assembly)
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		private static bool IsElementType(Type e)
			=> !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(e);

		internal static Object FindByInstanceId(int id)
		{
			foreach (GameObject go in _gameObjects)
			{
				if (go._destroyed)
					continue;
				if (go.GetInstanceID() == id)
					return go;
				foreach (Component c in go._components)
					if (c.GetInstanceID() == id)
						return c;
			}
			foreach (ScriptableObject so in _scriptables)
				if (so.GetInstanceID() == id)
					return so;
			return null;
		}
	}
}
