/*
 * Registers as an observer for two screen-orientation notifications. The landscape handler
 * activates every object in landscape and deactivates every object in portrait, and the portrait
 * handler does the reverse. Both arrays are switched through NGUITools.SetActive.
 */
using UnityEngine;

public class ActivateBasedOnScreenOrientation : MonoBehaviour {
	public GameObject[] landscape;
	public GameObject[] portrait;
	public void Start() {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnScreenOrientationLandscape");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnScreenOrientationPortrait");
	}
	
	public void OnScreenOrientationLandscape(Notification notification) {
		print ("oh landscape-o");
		// The landscape set is switched on before the portrait set is switched off; the portrait
		// handler uses the opposite order.
		setLandscape(true);
		setPortrait(false);
	}
	
	public void OnScreenOrientationPortrait(Notification notification) {
		setLandscape(false);
		setPortrait(true);
	}
	
	public void setLandscape(bool state) {
		for (int i = 0; i < landscape.Length; i++) {
			NGUITools.SetActive(landscape[i].gameObject, state);
		}
	}
	
	public void setPortrait(bool state) {
		for (int i = 0; i < portrait.Length; i++) {
			NGUITools.SetActive(portrait[i].gameObject, state);
		}
	}
}
