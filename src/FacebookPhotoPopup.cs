/*
 * Waits for a Facebook plugin notification, which flags a connection and closes this popup. On
 * disable it opens EditPlayerProfile if connected and ConnectToFacebook.hasFBProfilePic is set,
 * otherwise SetProfileImage.
 */
using UnityEngine;

public class FacebookPhotoPopup : MonoBehaviour
{
	private bool connectedToFB;

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFacebookPluginUpdate");
	}

	private void OnEnable()
	{
		// Reset on each showing so a connection from an earlier showing does not carry over.
		connectedToFB = false;
	}

	private void OnDisable()
	{
		if (MonoSingleton<UIPlayerProfileHandler>.Instance == null) { return; }

		if (connectedToFB && ConnectToFacebook.hasFBProfilePic)
		{
			UIPlayerProfileHandler.popUpManager.ShowPopUp<EditPlayerProfile>();
		}
		else
		{
			UIPlayerProfileHandler.popUpManager.ShowPopUp<SetProfileImage>();
		}
	}

	private void OnFacebookPluginUpdate(Notification notification)
	{
		connectedToFB = true;
		UIPlayerProfileHandler.popUpManager.CloseCurrentPopup();
	}
}
