// Stand-in for MiniJSON: parses into Dictionary<string,object>/List<object>/string/int or long/double/bool/null and writes the same back, via System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		static readonly JsonDocumentOptions readOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
		static readonly JsonWriterOptions writeOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		// Returns null for null, empty or malformed text.
		public static object Deserialize(string json)
		{
			if (string.IsNullOrWhiteSpace(json))
				return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json, readOptions))
					return Convert(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dict[property.Name] = Convert(property.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(Convert(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					string raw = element.GetRawText();
					// The game casts whole numbers straight to int, so those that fit come back as int.
					if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out long l))
						return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, writeOptions))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			switch (value)
			{
				case null: writer.WriteNullValue(); break;
				case string s: writer.WriteStringValue(s); break;
				case bool b: writer.WriteBooleanValue(b); break;
				case IDictionary dict:
					writer.WriteStartObject();
					foreach (DictionaryEntry entry in dict)
					{
						writer.WritePropertyName(entry.Key.ToString());
						Write(writer, entry.Value);
					}
					writer.WriteEndObject();
					break;
				case IList list:
					writer.WriteStartArray();
					foreach (object item in list)
						Write(writer, item);
					writer.WriteEndArray();
					break;
				case char c: writer.WriteStringValue(c.ToString()); break;
				// NaN and infinite values skip these two cases and reach the default, so they come
				// out as quoted strings such as "NaN", whereas MiniJSON writes them unquoted with
				// ToString("R").
				case float f when float.IsFinite(f): writer.WriteNumberValue(f); break;
				case double d when double.IsFinite(d): writer.WriteNumberValue(d); break;
				case decimal m: writer.WriteNumberValue((double)m); break;
				case int or uint or long or sbyte or byte or short or ushort:
					writer.WriteNumberValue(System.Convert.ToInt64(value)); break;
				case ulong u: writer.WriteNumberValue(u); break;
				default: writer.WriteStringValue(System.Convert.ToString(value, CultureInfo.InvariantCulture)); break;
			}
		}
	}
}
