/*
 * Opens a club from a tap or a direct LoadClub call. Inside the clubs scene it has UIClub show the
 * given club, or the user's own club when the id is empty. Elsewhere, an unreachable API brings up
 * the no-connection popup. Otherwise it notifies listeners and loads ClubsScene after 0.8 seconds.
 */
using UnityEngine;

public class OnClickLoadClub : MonoBehaviour {
	public string clubPublicId {get;set;}

	void OnClick () {
		LoadClub(clubPublicId);
	}

	public void LoadClub (string clubPublicId) {
		// when we're in clubscene we should have all the code in UIClub
		// and it shouldn't change any level
		if(Game.currentScene == Game.GameScenes.clubs) {
			if(!string.IsNullOrEmpty(clubPublicId)) {
				MonoSingleton<UIClub>.Instance.ShowClub(clubPublicId);
			} else {
				MonoSingleton<UIClub>.Instance.ShowUserClub();
			}
		} else if(App.ApiRequester == null || !App.ApiRequester.Reachable()) {
			NoConnectionPopup.ShowPopup("OnClickLoadClub");
		} else {
			if(!string.IsNullOrEmpty(clubPublicId)) {
				UIClub.LoadExternalClub(clubPublicId);
			} 
			// CancelInvoke drops any pending scene load on this component, so repeated taps
			// schedule only one.
			CancelInvoke();
			Game.lastSceneLoaded = Application.loadedLevelName;
			NotificationCenter.DefaultCenter.PostNotification(this, "OnClubsLoading");
			// kind of an ugly delay hack. kind of. but UILoader wouldn't be upset with us. probably would.
    		Invoke ("LoadClubScene", 0.8f);
    	}
	}
	
	void LoadClubScene()
	{
		Resources.UnloadUnusedAssets();
		SLCWrapper.LoadLevel("ClubsScene");
	}
}
