// Opens the Google +1 page for the game's store link.
using UnityEngine;

public static class GooglePlusOnePlugin
{
	public static void Show(string marketUrl)
	{
		if (string.IsNullOrEmpty(marketUrl))
		{
			return;
		}
		Application.OpenURL("https://plus.google.com/share?url=" + System.Uri.EscapeDataString(marketUrl));
	}
}
