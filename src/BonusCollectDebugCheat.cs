/*
 * Button that resets the daily bonus state, and is disabled outside the editor.
 */
using UnityEngine;

public class BonusCollectDebugCheat : MonoBehaviour {

	void Start() {
		if (!Application.isEditor) {
			NGUITools.SetActive(gameObject, false);
		}
	}
	
	void OnClick() {
		BonusCollect.ResetState();
	}
}
