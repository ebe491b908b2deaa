/*
 * Posts OnWinningLineColorChange from Start and on every later enable; the first OnEnable, which
 * runs before Start, is skipped so that the first activation posts once.
 */
using UnityEngine;

public class WinningLineColorChangeOnEnable : MonoBehaviour {
	
	private bool firstEnable = true;
	
	// Use this for initialization
	private void Start () {
		Post();
	}
	
	private void OnEnable() {
		if (!firstEnable) {
			Post();
		}
		firstEnable = false;
	}
	
	private void Post() {
		NotificationCenter.DefaultCenter.PostNotification(this, "OnWinningLineColorChange");
	}
}
