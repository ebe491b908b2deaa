/*
 * On every enable, formats a localized string with Params into the UILabel on this object, or else
 * into its EasyFontTextMesh.
 */
using UnityEngine;

public class UILocalizeParams : MonoBehaviour {
	
	public string Key;
	public string[] Params;
	public string defaultString;

	void OnEnable() {
		refreshLabel();
	}

	public void refreshLabel() {
		// refresh UILabel
		var uiLabel = (UILabel) gameObject.GetComponent(typeof(UILabel));
		if (uiLabel != null) {
			// The first text found is kept as the fallback, so later refreshes format the original
			// text rather than text that was already formatted.
			if (string.IsNullOrEmpty(defaultString))
				defaultString = uiLabel.text;

			// Params fill the placeholders of the localized text for Key, e.g. "{0} MEMBERS" with
			// Params {"12"} gives "12 MEMBERS".
			uiLabel.text = string.Format(Localization.Localize(Key, defaultString), Params);
		} else {
			// refresh EasyFontTextMesh
			EasyFontTextMesh easyLabel = (EasyFontTextMesh) gameObject.GetComponent(typeof(EasyFontTextMesh));
			if(easyLabel != null) {
				if (string.IsNullOrEmpty(defaultString))
					defaultString = easyLabel.Text;

				easyLabel.Text = string.Format(Localization.Localize(Key, defaultString), Params);
			}

			// is nothing found, yell
			if (uiLabel == null && easyLabel == null) {
				Debug.LogError("UILocalizeParams could not find UILabel or EasyFontTextMesh", gameObject);
			}
		}
	}
}
