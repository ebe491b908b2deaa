using UnityEngine;

/// <summary>
/// Catches the 'OnStoreClose' message and checks its flags to determine what
/// to do on store close (e.g., re-open store).
/// </summary>
public class StoreClosedContextHandler : MonoSingleton<StoreClosedContextHandler> {
	public StoreOpenedContext Context;

	void Awake() {
		// Registered again on every level load, as well as in Awake.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
	}

	void OnLevelWasLoaded() {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
	}

	void OnStoreClose() {
		if(StoreController.LogDebug)
			Debug.LogWarning ("StoreClosedContextManager.OnStoreClose() ~~ Context:" + Context);
		// Only non-purchasers who opened the store out of credits are offered videos when it
		// closes.
		if(Context == StoreOpenedContext.OUT_OF_CREDITS && !AdsWrapper.IsPurchaser()){
			EarnMoreWindow.SetContext(EarnMoreWindow.Context.OutOfCredits);
			ConnectionlessPopupManager.EnableWindow<WatchVideosPopupStandalone>(ConnectionlessPopupFlags.EDIT_MODE_ONLY, true);
		}
		// The context applies to one store visit only.
		Context = StoreOpenedContext.NONE;
	}
}
