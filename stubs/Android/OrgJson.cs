// Stands in for Mono.Android's Org.Json (JSONObject, JSONArray, JSONException) on System.Text.Json.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Org.Json
{
	/// <summary>
	/// JSONObject and JSONArray read on demand from a tree parsed by System.Text.Json; JSONArray
	/// wraps nested objects as JSONObjects and keeps every other item as a raw element until it is
	/// printed.
	/// </summary>
	public class JSONException : Java.Lang.Exception
	{
		public JSONException(string message) : base(message)
		{
		}
	}

	public class JSONObject : Java.Lang.Object
	{
		readonly JsonElement element;

		public JSONObject(string json)
		{
			try
			{
				element = JsonDocument.Parse(json).RootElement;
			}
			catch (JsonException e)
			{
				throw new JSONException(e.Message);
			}
			if (element.ValueKind != JsonValueKind.Object)
			{
				throw new JSONException("Value " + json + " cannot be converted to JSONObject");
			}
		}

		internal JSONObject(JsonElement element)
		{
			this.element = element;
		}

		JsonElement Get(string name)
		{
			JsonElement value;
			// A property holding JSON null counts as missing here, so GetString throws where
			// Android returns the text "null".
			if (!element.TryGetProperty(name, out value) || value.ValueKind == JsonValueKind.Null)
			{
				throw new JSONException("No value for " + name);
			}
			return value;
		}

		public string GetString(string name)
		{
			JsonElement value = Get(name);
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}

		public int GetInt(string name)
		{
			JsonElement value = Get(name);
			int i;
			if (value.ValueKind == JsonValueKind.Number)
			{
				return value.TryGetInt32(out i) ? i : (int)value.GetDouble();
			}
			if (value.ValueKind == JsonValueKind.String && int.TryParse(value.GetString(), out i))
			{
				return i;
			}
			throw new JSONException("Value at " + name + " is not an int");
		}

		public JSONArray GetJSONArray(string name)
		{
			JsonElement value = Get(name);
			if (value.ValueKind != JsonValueKind.Array)
			{
				throw new JSONException("Value at " + name + " is not a JSONArray");
			}
			return new JSONArray(value);
		}

		public JSONArray OptJSONArray(string name)
		{
			JsonElement value;
			return element.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.Array ? new JSONArray(value) : null;
		}

		public override string ToString()
		{
			// Gives the source text as parsed, with its spacing kept; Android writes its own
			// compact form instead.
			return element.GetRawText();
		}
	}

	public class JSONArray : Java.Lang.Object
	{
		readonly List<object> values = new List<object>();

		public JSONArray()
		{
		}

		internal JSONArray(JsonElement array)
		{
			foreach (JsonElement e in array.EnumerateArray())
			{
				values.Add(e.ValueKind == JsonValueKind.Object ? new JSONObject(e) : (object)e);
			}
		}

		public int Length()
		{
			return values.Count;
		}

		public JSONObject GetJSONObject(int index)
		{
			JSONObject o = index >= 0 && index < values.Count ? values[index] as JSONObject : null;
			if (o == null)
			{
				throw new JSONException("Value at " + index + " is not a JSONObject");
			}
			return o;
		}

		public JSONObject OptJSONObject(int index)
		{
			return index >= 0 && index < values.Count ? values[index] as JSONObject : null;
		}

		public JSONArray Put(int index, Java.Lang.Object value)
		{
			while (values.Count <= index)
			{
				values.Add(null);
			}
			values[index] = value;
			return this;
		}

		public override string ToString()
		{
			List<string> parts = new List<string>();
			foreach (object v in values)
			{
				parts.Add(v == null ? "null" : v is JsonElement ? ((JsonElement)v).GetRawText() : v.ToString());
			}
			return "[" + string.Join(",", parts) + "]";
		}
	}
}
