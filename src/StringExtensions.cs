// The game's string helper: the localized text of this key, or defaultValue (else the key) when missing.
public static class StringExtensions
{
	public static string Localize(this string key, string defaultValue = null)
	{
		return Localization.Localize(key, defaultValue);
	}
}
