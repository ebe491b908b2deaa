using UnityEngine;

public class NoAdsPopupButton : MonoBehaviour {


	void OnClick() {
        NoAdsPopup _mANYPopup = ConnectionlessPopupManager.GetWindow<NoAdsPopup>();
        // The source is set before enabling, so the popup knows it came from the settings window.
        _mANYPopup.Source = NoAdsPopup.SourceContext.SettingsWindow;
        ConnectionlessPopupManager.EnableWindow<NoAdsPopup>(2, true);
	}
}
