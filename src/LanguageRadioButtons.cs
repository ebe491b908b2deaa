/*
 * Builds one radio checkbox per language asset in Localization.instance inside this UIGrid and
 * checks the current language. Clicking a checkbox makes that asset's name both the current and
 * the starting language, saves it under the PlayerPrefs key "Language", and reapplies the
 * localized currency name. TweenAndClose plays closeTween in reverse and hides windowRoot a tenth
 * of a second after the tween's duration.
 */
using UnityEngine;

[AddComponentMenu("Language Selection (Radio Buttons)")]
[RequireComponent(typeof(UIGrid))]
public class LanguageRadioButtons : MonoBehaviour
{
	private UIGrid grid;
	public UICheckbox buttonPrefab;
	public Transform windowRoot;
	public UITweener closeTween;

	// Use this for initialization
	void Start ()
	{
		grid = GetComponent<UIGrid>();		
		UpdateLanguages();
	}
	
	/// <summary>
	/// Repopulate the list.
	/// </summary>
	void UpdateLanguages ()
	{
		if (Localization.instance != null && Localization.instance.languages != null)
		{
			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];

				if (asset != null)
				{
					GameObject go = NGUITools.AddChild(gameObject, buttonPrefab.gameObject);
					// The object name is the language key that onLanguageClicked reads back.
					go.name = asset.name;

					UICheckbox check = go.GetComponent<UICheckbox>();

					if (check == null)
					{
						Debug.LogError("Could not find UICheckbox on " + NGUITools.GetHierarchy(go));
					}

					// Giving every checkbox the same radio root makes their checked states
					// exclusive.
					check.radioButtonRoot = transform;

					// Is this the starting language?
					if (asset.name == Localization.instance.currentLanguage)
						check.isChecked = true;

					// Set the label text
					var labelComp = go.GetComponentInChildren(typeof(UILabel)) as UILabel;

					if (labelComp == null)
					{
						Debug.LogError("Could not find label on " + NGUITools.GetHierarchy(go));
					}
					else
					{
						labelComp.text = asset.name;
					}

					//Set up a delegate to tell us when someone clicked on this language selection.
					UIEventListener.Get(go).onClick += onLanguageClicked;
				}
			}
			
			// Lays the children out once, after all of them have been added.
			grid.Reposition();
		}
	}

	public void onLanguageClicked(GameObject sender)
	{
		if (Localization.instance != null)
		{
			string language = sender.name;
			PlayerPrefs.SetString("Language", language);

			Localization.instance.startingLanguage = language;
			Localization.instance.currentLanguage = language;
			
			Localization.instance.setLocalizedCurrency(App.Configuration.storeConfig.CurrencyTheme.MainCurrencyPrettyName);
		}
	}

	public void Close()
	{
		NGUITools.SetActive(windowRoot.gameObject, false);
	}

	public void TweenAndClose()
	{
		closeTween.Play(false);
		// Drops any pending Close, so repeated calls leave only one scheduled.
		CancelInvoke();
		Invoke("Close", closeTween.duration + 0.1f);
	}
}
