/*
 * Closes a flyout menu when a touch lands on anything other than one of its buttons, or when one
 * of those buttons is clicked. Awake subscribes the click handler on each button, OnEnable
 * refreshes the daily goals button, and Update checks NGUI's last hit on every frame that has a
 * touch.
 */
using UnityEngine;

public class OptionsFlyoutManager : MonoBehaviour {

	[SerializeField] private BoxCollider[] ButtonBoxColliders;
	[SerializeField] private GameObject FlyoutMenu;
	[SerializeField] private DailyGoalButton DailyGoals;

	void Awake() {
		for (int i = 0; i < ButtonBoxColliders.Length; i++) {
			UIEventListener.Get (ButtonBoxColliders[i].gameObject).onClick += OnFlyoutButtonPressed;
		}
	}

	void OnEnable() {
		DailyGoals.UpdateDailyGoalsButtonState ();
	}

	void Update() {
		if (Input.touchCount > 0) {
			ProcessInput ();
		}
	}

	private void ProcessInput() {
		var hitTransform = UICamera.lastHit.transform;
		// With no hit the ID becomes 0, which no button's ID matches, so the menu closes.
		var hitID = hitTransform != null ? hitTransform.gameObject.GetInstanceID() : 0;
		if (!IsMatch (hitID)) {
			FlyoutMenu.SetActive(false);
		}
	}

	private bool IsMatch(int ID) {
		for (int i = 0; i < ButtonBoxColliders.Length; i++) {
			if (ID == ButtonBoxColliders[i].gameObject.GetInstanceID()) {
				return true;
			}
		}
		return false;
	}

	private void OnFlyoutButtonPressed(GameObject sender) {
		for (int i = 0; i < ButtonBoxColliders.Length; i++) {
			if(sender.GetInstanceID() == ButtonBoxColliders[i].gameObject.GetInstanceID()) {
				FlyoutMenu.SetActive(false);
			}
		}
	}





}
