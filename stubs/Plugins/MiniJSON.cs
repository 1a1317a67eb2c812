// Stand-in for MiniJSON (Json.Deserialize/Serialize to and from dictionaries and lists), over System.Text.Json; not the original.
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	/// <summary>Objects are Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
	public static class Json
	{
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>The value of the JSON text; null for null or text that is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return Value(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(Plain(obj), Options);
		}

		private static object Value(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					dict[property.Name] = Value(property.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(Value(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long l;
				return element.TryGetInt64(out l) ? (object)l : element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		/// <summary>Dictionaries and lists of any kind become objects and arrays; other values are written as they are.</summary>
		private static object Plain(object obj)
		{
			IDictionary dict = obj as IDictionary;
			if (dict != null)
			{
				Dictionary<string, object> result = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in dict)
				{
					result[entry.Key.ToString()] = Plain(entry.Value);
				}
				return result;
			}
			if (obj is IEnumerable && !(obj is string))
			{
				List<object> result = new List<object>();
				foreach (object item in (IEnumerable)obj)
				{
					result.Add(Plain(item));
				}
				return result;
			}
			return obj;
		}
	}
}
