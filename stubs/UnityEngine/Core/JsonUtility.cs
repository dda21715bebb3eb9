// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON of an object's serialized fields (public and
// [SerializeField], no properties) through Newtonsoft.Json; object references are written as {"instanceID":n};
// a JSON object read into a ScriptableObject field becomes a new asset of that type (references filled).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private sealed class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
				=> new List<MemberInfo>(Engine.SerializedFields(objectType));

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				property.Ignored = false;
				Type type = ((FieldInfo)member).FieldType;
				Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
				if (typeof(Object).IsAssignableFrom(type))
					property.Converter = Reference;
				else if (element != null && typeof(Object).IsAssignableFrom(element))
					property.ItemConverter = Reference;
				return property;
			}

			protected override JsonContract CreateContract(Type objectType)
			{
				if (Engine.IsSerializableType(objectType) && !objectType.IsArray && !objectType.IsPrimitive && !objectType.IsEnum
					&& objectType != typeof(string) && !(objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>)))
					return CreateObjectContract(objectType);
				return base.CreateContract(objectType);
			}
		}

		private sealed class ObjectReference : JsonConverter
		{
			public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				writer.WriteStartObject();
				writer.WritePropertyName("instanceID");
				writer.WriteValue(value is Object o && o ? o.GetInstanceID() : 0);
				writer.WriteEndObject();
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				JToken token = JToken.Load(reader);
				if (!(token is JObject json))
					return null;
				if (json.Count == 1 && json["instanceID"] != null)
					return Engine.FindByInstanceId(json.Value<int>("instanceID"));
				if (!typeof(ScriptableObject).IsAssignableFrom(objectType) || objectType.IsAbstract)
					return existingValue;
				ScriptableObject asset = Engine.NewScriptableObject(objectType);
				asset.name = objectType.Name;
				using (JsonReader inner = json.CreateReader())
					serializer.Populate(inner, asset);
				Engine.FillAsset(asset);
				Engine.WakeScriptableObject(asset);
				return asset;
			}
		}

		private static readonly ObjectReference Reference = new ObjectReference();

		private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsOnly(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			Culture = System.Globalization.CultureInfo.InvariantCulture
		};

		public static string ToJson(object obj) => ToJson(obj, false);

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return string.Empty;
			var text = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			using (var writer = new JsonTextWriter(text) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
				JsonSerializer.Create(Settings).Serialize(writer, obj);
			return text.ToString();
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

		/// <summary>
		/// This stub has no check on array or primitive target types, while Unity's FromJson throws
		/// an ArgumentException because the JSON must represent an object type.
		/// </summary>
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type))
				throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{type.Name}.'");
			// Like Unity's serializer, a class without a parameterless constructor is made without one.
			object instance = type.IsValueType || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			JsonSerializer.Create(Settings).Populate(new JsonTextReader(new System.IO.StringReader(json)), instance);
			return instance;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
				return;
			JsonSerializer.Create(Settings).Populate(new JsonTextReader(new System.IO.StringReader(json)), objectToOverwrite);
		}
	}
}
