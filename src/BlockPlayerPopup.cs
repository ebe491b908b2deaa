/*
 * Popup for blocking or unblocking the player whose profile is open in UIPlayerProfileHandler. The
 * switch only flips local state and slides the knob; SocialManager is told only when the popup
 * closes with a state different from the one it stores.
 */
using UnityEngine;

public class BlockPlayerPopup : MonoBehaviour {

	public UILabel PlayerNameLabel;
	public GameObject Button;
	public GameObject OnText;
	public GameObject OffText;
	public GameObject Switch;
	public GameObject CloseButton;
	
	private bool blockStatusOn;
	private PlayerProfile currentPlayerProfile;
	private float ButtonXPos = 53f; 

	// Use this for initialization
	void Awake () {
		UIEventListener.Get(Switch).onClick += OnClickSwitch;
		UIEventListener.Get(CloseButton).onClick += ClosePopup;
	}
	
	void OnEnable () {
		// Returning here leaves currentPlayerProfile and the labels from the previous opening.
		if(MonoSingleton<UIPlayerProfileHandler>.Instance == null)
			return;
		currentPlayerProfile = MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile; 
		PlayerNameLabel.text = currentPlayerProfile.name;
		UpdateBlockStatus();
	}

	void UpdateBlockStatus () {
		blockStatusOn = SocialManager.Instance.IsBlockedPlayer(currentPlayerProfile.MemberId);
		SwitchOnOffButton();
	}
	
	void SwitchOnOffButton () {
		if(blockStatusOn) {
			NGUITools.SetActive(OffText, false);
			NGUITools.SetActive(OnText, true);
			// Blocked places the knob at +ButtonXPos (53) and unblocked at -53, keeping its y and
			// z.
			Button.transform.localPosition = new Vector3(ButtonXPos, Button.transform.localPosition.y, Button.transform.localPosition.z);
		} else {
			NGUITools.SetActive(OffText, true);
			NGUITools.SetActive(OnText, false);
			Button.transform.localPosition = new Vector3(-ButtonXPos, Button.transform.localPosition.y, Button.transform.localPosition.z);
		}
	}
	
	void OnClickSwitch (GameObject sender = null) {
		blockStatusOn = !blockStatusOn;
		SwitchOnOffButton();
	}

	/// <summary>
	/// Toggling twice before closing brings the state back to the stored one, so nothing is sent;
	/// the popup hides either way.
	/// </summary>
	void ClosePopup (GameObject sender = null) {
		//send info to server if block status has been changed
		if (blockStatusOn != SocialManager.Instance.IsBlockedPlayer(currentPlayerProfile.MemberId))
			SendBlockStatus();
		NGUITools.SetActive(gameObject, false);
	}

	void SendBlockStatus () {
		if (blockStatusOn) {
			SocialManager.Instance.BlockMember(currentPlayerProfile.MemberId);
		} else {
			SocialManager.Instance.UnblockMember(currentPlayerProfile.MemberId);
		}
	}
}
