// Stand-in for SimpleJSON.JSONNode (SimpleJSON library): a parsed JSON value read by key, handed on to Newtonsoft.Json.
// The library's static JSON.Parse facade is declared by the project itself (CheckPurchase.cs).
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JToken _token;

		private JSONNode(JToken token)
		{
			_token = token;
		}

		/// <summary>Text that is not JSON gives an empty node instead of an exception.</summary>
		public static JSONNode Parse(string aJSON)
		{
			try
			{
				// Dates stay text, as the original keeps every string as it came.
				var reader = new JsonTextReader(new StringReader(aJSON ?? string.Empty)) { DateParseHandling = DateParseHandling.None };
				return new JSONNode(JToken.ReadFrom(reader));
			}
			catch (JsonException)
			{
				return new JSONNode(null);
			}
		}

		/// <summary>A missing key or a non-object gives an empty node whose Value is "".</summary>
		public JSONNode this[string aKey]
		{
			get { return new JSONNode((_token as JObject)?[aKey]); }
		}

		/// <summary>The text of a string, number or boolean; "" for null, objects and arrays.</summary>
		public string Value
		{
			get
			{
				var value = _token as JValue;
				if (value == null || value.Value == null)
				{
					return string.Empty;
				}
				if (value.Type == JTokenType.Boolean)
				{
					return (bool)value.Value ? "true" : "false";
				}
				return System.Convert.ToString(value.Value, CultureInfo.InvariantCulture);
			}
		}
	}
}
