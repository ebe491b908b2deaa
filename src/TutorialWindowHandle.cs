/*
 * Popup that asks the tutorial manager to show the queued tutorial when it is enabled, turns
 * itself off if that fails, and hides on OnTutorialComplete.
 */
using UnityEngine;

public class TutorialWindowHandle : MonoBehaviour {
	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver( this, "OnTutorialComplete");
	}

	void OnEnable() {
		if(!MonoSingleton<UITutorialManager>.Instance.ShowQueued()){
			Debug.LogError("CS::: Tried to show TutorialWindowHandle while showing queued tutorial failed!");
			NGUITools.SetActive(gameObject, false);
		}
	}

	void OnTutorialComplete() {
		NGUITools.SetActive( gameObject, false );
	}
}
