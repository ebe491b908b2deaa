/*
 * Confirmation popup that asks UIPlayerProfileHandler to delete the wall post chosen by
 * SetWallPost.
 */
using UnityEngine;

public class ConfirmDeleteWallPostPopup : MonoBehaviour {

	[SerializeField] GameObject confirmButton;

	private string memberId;
	private int timestamp;

	void Awake() {
		UIEventListener.Get(confirmButton).onClick += OnConfirmDelete;
	}

	public void SetWallPost (string memberId, int timestamp) {
		this.memberId = memberId;
		this.timestamp = timestamp;
	}

	void OnConfirmDelete (GameObject sender) {
		// Without a prior SetWallPost call memberId is null and confirming does nothing.
		if (string.IsNullOrEmpty(memberId))
			return;

		MonoSingleton<UIPlayerProfileHandler>.Instance.DeleteWallPost(memberId, timestamp);
	}
}
