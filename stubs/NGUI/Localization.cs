// Stand-in for NGUI 2.x Localization and UILocalize: keys are looked up in Resources/Localization/<language>.txt ("key = value" lines); a missing key gives the fallback text, else the key.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public string startingLanguage = "English";
	public TextAsset[] languages;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;
	readonly HashSet<string> mReported = new HashSet<string>();

	/// The scene's Localization, or a new one kept across scenes.
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<Localization>();
				if (mInstance == null)
				{
					GameObject go = new GameObject("Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	/// The language in use, first the one saved under "Language" or startingLanguage; setting it loads that language and sends OnLocalize to all UIRoots.
	public string currentLanguage
	{
		get
		{
			if (mLanguage == null) Load(PlayerPrefs.GetString("Language", startingLanguage));
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			Load(value);
			UIRoot.Broadcast("OnLocalize", this);
		}
	}

	void Awake()
	{
		if (mInstance == null) mInstance = this;
		else if (mInstance != this) { Destroy(gameObject); return; }
		if (languages == null || languages.Length == 0) languages = Resources.LoadAll<TextAsset>("Localization");
	}

	void OnDestroy() { if (mInstance == this) mInstance = null; }

	void Load(string language)
	{
		mLanguage = language ?? "";
		mDictionary = new Dictionary<string, string>();
		TextAsset asset = null;
		if (languages != null) foreach (TextAsset a in languages) if (a != null && a.name == mLanguage) asset = a;
		if (asset == null && mLanguage.Length > 0) asset = Resources.Load<TextAsset>("Localization/" + mLanguage);
		string text = asset != null ? asset.text : null;
		if (string.IsNullOrEmpty(text)) return;
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	/// The localized text of key; when missing, defaultValue if given, else the key (reported once when logMissingKey).
	public string Get(string key, string defaultValue = null, bool logMissingKey = true)
	{
		if (mLanguage == null) Load(PlayerPrefs.GetString("Language", startingLanguage));
		if (key != null && mDictionary.TryGetValue(key, out string val)) return val;
		if (logMissingKey && key != null && mReported.Add(key)) Debug.LogWarning("Localization key not found: '" + key + "' for language " + mLanguage);
		return defaultValue ?? key;
	}

	public static string Localize(string key, string defaultValue = null, bool logMissingKey = true)
	{
		return instance.Get(key, defaultValue, logMissingKey);
	}

	/// The currency name changed: labels are localized again (their OnLocalize handlers put the new name in).
	public void setLocalizedCurrency(string currencyName) { UIRoot.Broadcast("OnLocalize", this); }
}

public class UILocalize : MonoBehaviour
{
	public string key;
	public string[] keyParams;

	bool mStarted;

	void OnEnable() { if (mStarted) Localize(); }
	void Start() { mStarted = true; Localize(); }
	void OnLocalize(Localization loc) { Localize(); }

	/// Sets the label's text (or the sprite's name) from key, formatted with keyParams; a missing key keeps the widget's own text.
	public void Localize()
	{
		UIWidget w = GetComponent<UIWidget>();
		UILabel label = w as UILabel;
		UISprite sprite = w as UISprite;
		string k = string.IsNullOrEmpty(key) ? (label != null ? label.text : null) : key;
		if (string.IsNullOrEmpty(k)) return;
		string current = label != null ? label.text : sprite != null ? sprite.spriteName : null;
		string val = Localization.Localize(k, string.IsNullOrEmpty(current) ? k : current, false);
		if (keyParams != null && keyParams.Length > 0)
		{
			try { val = string.Format(val, keyParams); }
			catch (FormatException) { }
		}
		updateLabel(ref label, ref sprite, val);
	}

	public void updateLabel(ref UILabel label, ref UISprite sprite, string value)
	{
		if (label != null) label.text = value;
		else if (sprite != null) { sprite.spriteName = value; sprite.MakePixelPerfect(); }
	}
}
