// Stand-in for the community PlayerPrefsX script: keeps string arrays in PlayerPrefs as one JSON-encoded string.
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetStringArray(string key, string[] stringArray)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray ?? new string[0]));
		return true;
	}

	// Without a stored array: defaultSize copies of defaultValue.
	public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
		{
			try { return JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) ?? new string[0]; }
			catch (JsonException) { }
		}
		return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
	}
}
