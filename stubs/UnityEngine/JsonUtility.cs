// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	/// <summary>JSON of an object's public fields (nested serializable classes and arrays too).</summary>
	public static class JsonUtility
	{
		sealed class LenientString : JsonConverter<string>
		{
			public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				switch (reader.TokenType)
				{
					case JsonTokenType.String:
						return reader.GetString();
					case JsonTokenType.Null:
						return null;
					case JsonTokenType.True:
						return "True";
					case JsonTokenType.False:
						return "False";
					case JsonTokenType.Number:
						using (JsonDocument d = JsonDocument.ParseValue(ref reader))
						{
							return d.RootElement.GetRawText();
						}
					default:
						reader.Skip();
						return null;
				}
			}

			public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
			{
				writer.WriteStringValue(value ?? "");
			}
		}

		static readonly JsonSerializerOptions options = CreateOptions();

		static JsonSerializerOptions CreateOptions()
		{
			JsonSerializerOptions o = new JsonSerializerOptions();
			// Public properties are written and read here as well, and private [SerializeField]
			// fields are not, whereas Unity's JsonUtility handles only fields, those included.
			o.IncludeFields = true;
			o.NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals;
			o.Converters.Add(new LenientString());
			return o;
		}

		public static string ToJson(object obj)
		{
			if (obj == null)
			{
				return "";
			}
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
