/*
 * On click, marks the no-ads popup as opened from settings, then enables it with a queue value of
 * 2.
 */
using UnityEngine;

public class NoAdsPopupButton : MonoBehaviour {


	void OnClick() {
        NoAdsPopup noAdsPopup = ConnectionlessPopupManager.GetWindow<NoAdsPopup>();
        noAdsPopup.Source = NoAdsPopup.SourceContext.SettingsWindow;
        ConnectionlessPopupManager.EnableWindow<NoAdsPopup>(2, true);
	}
}
