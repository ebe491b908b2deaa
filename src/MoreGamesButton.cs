/*
 * On click, refreshes the installed-games data and opens the more-games popup, passing along
 * whether the bonus-collect popup was shown. That flag comes from the last
 * BonusCollectShownPreviously notification.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {

	void Awake(){
		NotificationCenter.DefaultCenter.AddObserver(this, "BonusCollectShownPreviously");
	}
	
	void OnClick()
	{
		MoreGamesBonusManager.Instance.OpportuneRefresh();
		ConnectionlessPopupManager.EnableWindow<MoreGamesPopup>(0, true).showFromBonusCollect = bonusPopupIsShown;
	}

	private static bool bonusPopupIsShown = false;
	private void BonusCollectShownPreviously(Notification n)
	{
		// The flag is static, so every MoreGamesButton shares the latest value.
		bonusPopupIsShown = (bool)n.data["ShownPopup"];	
	}

}
