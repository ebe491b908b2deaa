/*
 * Hides its own object after the watched popup list has opened and then closed again, checked
 * every frame.
 */
using UnityEngine;

public class DeactivateWhenPopupIsClosed : MonoBehaviour {

	public UIPopupList popupList;
	
	private bool hasOpened = false;
	
	void Update() {
		if (!hasOpened) {
			if (popupList.isOpen)
				hasOpened = true;
		} else if (!popupList.isOpen) {
			hasOpened = false;
			NGUITools.SetActive(gameObject, false);
		}
	}
}
