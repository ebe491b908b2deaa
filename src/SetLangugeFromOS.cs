// Picks the game's language from the device's: the saved choice wins; otherwise the device language
// when the game has a translation for it, else English.
using UnityEngine;

public class SetLangugeFromOS : MonoBehaviour
{
	public string fallbackLanguage = "English";

	public void SetupLanguage()
	{
		Localization localization = Localization.instance;
		if (PlayerPrefs.HasKey("Language"))
		{
			localization.currentLanguage = PlayerPrefs.GetString("Language");
			return;
		}
		string device = Application.systemLanguage.ToString();
		string chosen = fallbackLanguage;
		if (localization.languages != null)
		{
			foreach (TextAsset language in localization.languages)
			{
				if (language != null && language.name == device)
				{
					chosen = device;
					break;
				}
			}
		}
		localization.currentLanguage = chosen;
	}
}
