// Stand-in for UnityEngine.PlayerPrefs (Unity engine): small typed key-value settings kept as one JSON file
// (PlayerPrefs.json) under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, JValue> _values;

		private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		private static Dictionary<string, JValue> Values
		{
			get
			{
				if (_values != null)
					return _values;
				_values = new Dictionary<string, JValue>();
				if (File.Exists(FilePath))
					foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(FilePath)))
						if (pair.Value is JValue value)
							_values[pair.Key] = value;
				return _values;
			}
		}

		public static void SetInt(string key, int value) => Set(key, new JValue(value));

		public static void SetFloat(string key, float value) => Set(key, new JValue(value));

		public static void SetString(string key, string value) => Set(key, new JValue(value ?? string.Empty));

		public static int GetInt(string key) => GetInt(key, 0);

		public static int GetInt(string key, int defaultValue)
			=> Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;

		public static float GetFloat(string key) => GetFloat(key, 0f);

		public static float GetFloat(string key, float defaultValue)
			=> Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.Float ? v.Value<float>() : defaultValue;

		public static string GetString(string key) => GetString(key, string.Empty);

		public static string GetString(string key, string defaultValue)
			=> Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		public static void Save()
		{
			var json = new JObject();
			foreach (KeyValuePair<string, JValue> pair in Values)
				json[pair.Key] = pair.Value;
			File.WriteAllText(FilePath, json.ToString(Formatting.Indented));
		}

		/// <summary>Drops the values held in memory; the next access reads the file again (new folder, reset).</summary>
		internal static void Forget() => _values = null;

		/// <summary>
		/// Every Set, and any DeleteKey that removes a key, rewrites the whole file at once, unlike
		/// Unity, which by default writes preferences to disk only when the application quits or
		/// Save is called.
		/// </summary>
		private static void Set(string key, JValue value)
		{
			Values[key] = value;
			Save();
		}
	}
}
