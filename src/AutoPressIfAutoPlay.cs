/*
 * Fakes a click on its object, or on one random child, shortly after the object is enabled, but
 * only during auto play.
 */
using UnityEngine;

public class AutoPressIfAutoPlay : MonoBehaviour {

	public bool randomlyPressAChild = false;
	public bool countAsLevelLoad = false;
	public float delay = 0.5f;

	public void OnEnable() {
		// The playing flag is checked only after this short delay, not at enable time.
		Invoke("ClickSoon", 0.05f);
	}
	
	public void ClickSoon() {
		if (AutoPlaySelf.playing) {
			if (!randomlyPressAChild) {
				Invoke("Click", delay);
			} else if (randomlyPressAChild) {
				Invoke("ClickAChild", delay);
			}
		}
	}

	public void Click() {
		gameObject.SendMessage("OnClick");
	}

	public void ClickAChild() {
		// The int overload excludes the maximum, so with 3 children r is 0, 1 or 2.
		int r = Random.Range(0, transform.childCount);
		print("Randomly chose " + transform.GetChild(r).gameObject.name);
		// The chosen child is activated first so that it can receive the OnClick message.
		NGUITools.SetActive(transform.GetChild(r).gameObject, true);
		if (countAsLevelLoad) {
			AutoPlaySelf.levelsPlayed++;
		}
		transform.GetChild(r).gameObject.SendMessage("OnClick");
	}
	
}
