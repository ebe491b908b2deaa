/*
 * Shows a notification's simple_message entry as the toast text.
 */
using UnityEngine;

public class SimpleMessageToast : MonoBehaviour {
	[SerializeField]
	private UILabel messageLabel;

	public void Setup(Notification n){
		messageLabel.text = n.data["simple_message"].ToString();
	}
}
