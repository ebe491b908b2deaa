/*
 * Shows server messages one at a time from the ServerHandler queue. The text is localized when the
 * message is flagged, and OK, Close or both buttons appear according to the prompt type. Either
 * button pops the front message, then shows the next one or hides the popup once the queue is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessagePopup : MonoBehaviour {
	
	[SerializeField]
	private UILabel messageLabel;
	
	[SerializeField]
	private GameObject buttonOk;
	private UIButton uiButtonOK;
	[SerializeField]
	private GameObject buttonClose;
	
	private List<MessageParams> queuedMessages { get { return DefaultHandler<ServerHandler>.Instance.ParsedMessages; } }
	
	private void Awake() {
		uiButtonOK = buttonOk.GetComponent<UIButton>();
		UIEventListener.Get(buttonOk).onClick += OnOKClicked;
		UIEventListener.Get(buttonClose).onClick += OnCloseClicked;
	}
	
	public void Show() {
		if ( gameObject.activeSelf == false ) {
			NGUITools.SetActive(gameObject, true);
		}
		
		// Reads the front message without removing it, so at least one must be queued. Removal
		// happens only in OnCloseWindow.
		MessageParams mp = queuedMessages[0];
		string message = string.Empty;
		
		if ( mp.Localize == true ) {
			message = Localization.Localize(mp.Message);
		}
		else {
			message = mp.Message;
		}
		
		messageLabel.text = message;
		
		bool showOk = (mp.Prompt == PromptType.OK || mp.Prompt == PromptType.OK_CLOSE);
		NGUITools.SetActive(buttonOk, showOk);
		
		bool showClose = (mp.Prompt == PromptType.CLOSE || mp.Prompt == PromptType.OK_CLOSE);
		NGUITools.SetActive(buttonClose, showClose);
	}
	
	private void OnOKClicked(GameObject sender) {
		OnCloseWindow();
	}
	
	private void OnCloseClicked(GameObject sender) {
		OnCloseWindow();
	}
	
	private void DisableButtons() {
		uiButtonOK.isEnabled = false;
		buttonClose.collider.enabled = false;
	}
	
	private void EnableButtons() {
		uiButtonOK.isEnabled = true;
		buttonClose.collider.enabled = true;
	}
	private void OnCloseWindow() {
		DefaultHandler<ServerHandler>.Instance.PopFirstMessage();
		
		if ( queuedMessages.Count > 0 ) {
			Show ();
			
			// While the next message shows, the buttons stay disabled for 1.5 s, so a quick second
			// tap does not dismiss it too. CancelInvoke drops any pending re-enable so the delay
			// restarts.
			CancelInvoke();
			DisableButtons();
			Invoke("EnableButtons", 1.5f);
		}
		else {
			NGUITools.SetActive(gameObject, false);
		}
	}
}
