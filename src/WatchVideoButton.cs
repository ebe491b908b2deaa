/*
 * On click, starts the rewarded videos and hides the standalone watch-videos popup.
 */
using UnityEngine;

public class WatchVideoButton : MonoBehaviour {

	void OnClick() {
		AdsWrapper.ShowVideoRewards();

		var window = ConnectionlessPopupManager.GetWindow<WatchVideosPopupStandalone>();
		NGUITools.SetActive(window.gameObject, false);
	}
}
