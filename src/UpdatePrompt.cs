// Decides, from the server's "update_prompt" settings, whether the player should be asked to update
// the app: when the latest version is newer than this one (and the prompt is on), it announces
// "OnUpdatePrompt" once per version with the message, the store address and whether the update is
// required (the running version is below the minimum).
using System;
using System.Collections;
using pririto.storage;
using UnityEngine;

public class UpdatePrompt
{
	private const string PromptedKey = "update_prompt_shown_for";

	public static void Init(JsonDictionary config)
	{
		if (config == null || !config.getBool("enabled", true))
		{
			return;
		}
		string latest = config.getString("latest_version", string.Empty);
		string minimum = config.getString("min_version", string.Empty);
		bool available = IsNewer(latest, Application.version), required = IsNewer(minimum, Application.version);
		if (!available && !required)
		{
			return;
		}
		// An optional update is offered once per version; a required one every time.
		if (!required && PlayerPrefs.GetString(PromptedKey, string.Empty) == latest)
		{
			return;
		}
		PlayerPrefs.SetString(PromptedKey, latest);
		Hashtable data = new Hashtable
		{
			{ "message", config.getString("message", "A new version is available!") },
			{ "url", config.getString("url", string.Empty) },
			{ "force", required },
		};
		NotificationCenter.DefaultCenter.PostNotification(null, "OnUpdatePrompt", data);
	}

	// Whether version a is later than version b ("1.10.2" > "1.9").
	private static bool IsNewer(string a, string b)
	{
		if (string.IsNullOrEmpty(a))
		{
			return false;
		}
		string[] left = a.Split('.');
		string[] right = (b ?? string.Empty).Split('.');
		for (int i = 0; i < Math.Max(left.Length, right.Length); i++)
		{
			int l = i < left.Length ? Number(left[i]) : 0;
			int r = i < right.Length ? Number(right[i]) : 0;
			if (l != r)
			{
				return l > r;
			}
		}
		return false;
	}

	private static int Number(string part)
	{
		int value;
		return int.TryParse(part, out value) ? value : 0;
	}
}
