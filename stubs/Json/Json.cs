// Stand-in for the common Unity JSON script (a static Json class): parsing is handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class Json
{
	// Objects come back as Dictionary<string, object>, arrays as List<object>,
	// whole numbers as long, other numbers as double; null when the text is not JSON.
	public static object Deserialize(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return ToObject(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object ToObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> dic = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					dic[p.Name] = ToObject(p.Value);
				}
				return dic;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				string raw = e.GetRawText();
				if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l))
				{
					return l;
				}
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	// Writes dictionaries, lists, strings, numbers, bools and null; anything else as its text.
	public static string Serialize(object obj)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			JsonWriterOptions options = new JsonWriterOptions();
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
			{
				Write(writer, obj);
			}
			return System.Text.Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	static void Write(Utf8JsonWriter w, object value)
	{
		if (value == null)
		{
			w.WriteNullValue();
		}
		else if (value is string || value is char || value is Enum)
		{
			w.WriteStringValue(value.ToString());
		}
		else if (value is bool)
		{
			w.WriteBooleanValue((bool)value);
		}
		else if (value is float)
		{
			w.WriteNumberValue((float)value);
		}
		else if (value is double)
		{
			w.WriteNumberValue((double)value);
		}
		else if (value is decimal)
		{
			w.WriteNumberValue((decimal)value);
		}
		else if (value is ulong)
		{
			w.WriteNumberValue((ulong)value);
		}
		else if (value is int || value is long || value is short || value is sbyte || value is byte || value is uint || value is ushort)
		{
			w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary)
		{
			w.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
				Write(w, entry.Value);
			}
			w.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			w.WriteStartArray();
			foreach (object item in (IEnumerable)value)
			{
				Write(w, item);
			}
			w.WriteEndArray();
		}
		else
		{
			w.WriteStringValue(value.ToString());
		}
	}
}
