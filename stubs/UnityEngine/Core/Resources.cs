// Stand-in for UnityEngine.Resources (Unity engine): Load by path, one object per path. A ScriptableObject type
// reads `<Engine.AssetsFolder>/<path>.json` when that file exists, else it is the type's asset (Engine.Asset);
// a GameObject or Component type gives a blank prefab named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (_loaded.TryGetValue((path, systemTypeInstance), out Object cached) && cached)
				return cached;
			Object loaded = Make(path, systemTypeInstance);
			if (loaded != null)
				_loaded[(path, systemTypeInstance)] = loaded;
			return loaded;
		}

		internal static void Clear() => _loaded.Clear();

		private static Object Make(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
			{
				string file = Path.Combine(Engine.AssetsFolder ?? string.Empty, path + ".json");
				if (!File.Exists(file))
					return Engine.Asset(type);
				ScriptableObject asset = Engine.NewScriptableObject(type);
				asset.name = name;
				JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
				Engine.WakeScriptableObject(asset);
				return asset;
			}
			if (type == typeof(GameObject))
			{
				GameObject prefab = Engine.Prefab(typeof(Transform)).gameObject;
				prefab.name = name;
				return prefab;
			}
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				Component prefab = Engine.Prefab(type);
				prefab.name = name;
				return prefab;
			}
			return null;
		}
	}
}
