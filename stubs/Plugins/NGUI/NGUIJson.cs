// Stands in for NGUI's NGUIJson: decodes JSON into Hashtable, ArrayList, string, double and bool, by LitJson.
using System.Collections;
using LitJson;

public static class NGUIJson
{
	// null when the text is not JSON
	public static object jsonDecode(string json)
	{
		if (string.IsNullOrEmpty(json)) return null;
		try { return Convert(JsonMapper.ToObject(json)); }
		catch (JsonException) { return null; }
	}

	static object Convert(JsonData data)
	{
		if (data == null) return null;
		switch (data.GetJsonType())
		{
			case JsonType.Object:
				Hashtable table = new Hashtable();
				foreach (string key in data.Keys) table[key] = Convert(data[key]);
				return table;
			case JsonType.Array:
				ArrayList array = new ArrayList();
				for (int i = 0; i < data.Count; ++i) array.Add(Convert(data[i]));
				return array;
			case JsonType.String: return (string)data;
			case JsonType.Int: return (double)(int)data;
			case JsonType.Long: return (double)(long)data;
			case JsonType.Double: return (double)data;
			case JsonType.Boolean: return (bool)data;
			default: return null;
		}
	}
}
