/*
 * Restore-purchases button: a click asks the purchase service to restore earlier purchases, and
 * the object deactivates itself unless the saved player_restored flag equals 1.
 */
using UnityEngine;

/// <summary>
/// Restores previous purchases
/// </summary>
public class ButtonRestoreTransactions : FrameSkipper {
	void Start(){
		DoCheck();
	}

	void OnEnable(){
		DoCheck();
	}

	protected override void UpdateLogic() {
		base.UpdateLogic();
		DoCheck();
	}

	void OnClick() {		
		App.Purchases.RestorePreviousPurchases();
	}

	void Hide() {
		NGUITools.SetActive(this.gameObject, false);
	}

	void DoCheck(){
		if (!ShouldShow()) {
			Hide();
			return;
		}
	}

	bool ShouldShow() {
		// A missing key counts as 1, so the button shows until another value is saved.
		return PlayerPrefs.GetInt("player_restored", 1) == 1;
	}
}
