/*
 * Moves the earn-more window's video button through enabled, loading and disabled states, and may
 * show an interstitial when the window closes. A click starts waitForFetch. It waits 5 s if a
 * fetch is already under way, subscribes a download callback that plays the video rewards on
 * success, and after another 5 s calls noVideosAvailable. Redraw runs on start, enable, resume and
 * video finish; it restores the enabled state and clears showNoVideosAvailable. The disabled state
 * therefore appears only if no Redraw happens before the timeout. The static callerContext is set
 * by callers through SetContext and read on disable, and it is back to None after every disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EarnMoreWindow : MonoBehaviour
{

	// Track if this lobby opening was called after watching a video
	public bool watchedVideoWhileThisWasLastOpen = false;

	public enum Context {
		None,
		OutOfCredits
	}

	[SerializeField]
	private GameObject videoButton_enabled;
	[SerializeField]
	private GameObject videoButton_loading;
	[SerializeField]
	private GameObject videoButton_disabled;
	[SerializeField]
	private GameObject closeButton;
	public bool showNoVideosAvailable = true;
	private bool gameHasVideos = true;
	
	private static Context callerContext = Context.None;

	public static void SetContext(Context theCallerContext) {
		callerContext = theCallerContext;
	}

	bool VideosAvailable {
		get {
			return AdsWrapper.VideoRewardsAvailable();
		}
	}

	void Start () {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnVideoFinished");
		Redraw();
	}

	void OnVideoFinished () {
		Debug.Log("~~~~~~~~~~~~~~~~~~~~> OnVideoFinished.");
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		Redraw();
	}

	void OnEnable() {
		Redraw();
	}

	void OnDisable() {
		
		// When a video was clicked during this opening, no interstitial is shown and the context
		// is simply reset.
		if ( watchedVideoWhileThisWasLastOpen == true ) {
			watchedVideoWhileThisWasLastOpen = false;
			SetContext(Context.None);
			return;
		}
		
		if ( callerContext == Context.None ) {
			return;
		}
		
		if ( callerContext == Context.OutOfCredits ) {
			AdsWrapper.ShowInterstitial(InterstitialContext.EXTERNAL_FEATURE);
		}
		
		SetContext(Context.None);

	}

	void Redraw() {

		// If the player already had a video queued from loading the lobby,
		// 	switch everything back to the active state
		showNoVideosAvailable = false;
		// Restores the default state: the close button is shown and the loading and disabled
		// variants are hidden.
		NGUITools.SetActive(videoButton_enabled, true);
		NGUITools.SetActive(videoButton_loading, false);
		NGUITools.SetActive(videoButton_disabled, false);
		if (closeButton != null) {
			NGUITools.SetActive(closeButton, true);
		}

	}

	// Check if the app is being unpaused, meaning we're _probably_ returning from the
	// 	video watched screen.
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus == false) {
			Redraw();
		}
	}

	void videoClicked() {
		// Both flags are set: one suppresses the interstitial on close, the other lets
		// noVideosAvailable switch to the disabled look unless Redraw clears it first.
		watchedVideoWhileThisWasLastOpen = showNoVideosAvailable = true;

		Debug.Log ("GB: %%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%% VIDEO CLICKED");
		Debug.Log ("GB: SponsorPayPlugin.OffersAvailable: " + SponsorPayPlugin.OffersAvailable);
		NGUITools.SetActive( videoButton_enabled, false );
		
		if (closeButton != null) {
			NGUITools.SetActive(closeButton, false);
		}

		NGUITools.SetActive( videoButton_loading, true );

		// The fetch state is sampled once here, when the click happens, and passed into the
		// coroutine.
		StartCoroutine(waitForFetch(SponsorPayPlugin.Fetching()));
	}
	
	IEnumerator waitForFetch(bool fetching) {
		if (fetching == true) {
			yield return new WaitForSeconds(5f);
		}

		Debug.Log ("GB: [videoClicked] calling SubscribeToDownload");
		SponsorPayPlugin.Instance.SubscribeToDownload( (success) => watchVideoCallback(success) );

		// If no Redraw clears showNoVideosAvailable within these 5 s, the button falls back to the
		// disabled look.
		yield return new WaitForSeconds(5f);
		noVideosAvailable();
	}

	void watchVideoCallback(bool success) {
		Debug.Log ("GB: EarnMore -> watchVideoCallback(" + success + ")");
		if (success == true) {
			AdsWrapper.ShowVideoRewards();
		}
	}

	void noVideosAvailable() {
		Debug.Log ("GB: [noVideosAvailable]");
		this.StopAllCoroutines();

		if (showNoVideosAvailable == false) {
			return;
		}

		if (videoButton_enabled != null) {
			NGUITools.SetActive(videoButton_enabled, false);
		}

		if (videoButton_loading != null) {
			NGUITools.SetActive(videoButton_loading, false);
		}

		if (closeButton != null) {
			NGUITools.SetActive(closeButton, true);
		}

		if (videoButton_disabled != null) {
			NGUITools.SetActive(videoButton_disabled, true);
		}

	}
}
