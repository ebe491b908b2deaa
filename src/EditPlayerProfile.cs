/*
 * Drives the profile-editing popup. On enable it copies the player's stored name, location and
 * avatar into the inputs and avatar slot, and it reloads them when a Facebook plugin notification
 * arrives once a Facebook user id is set. Name and location submissions are filtered to letters,
 * digits, whitespace and punctuation, and checked by Objectionable.Valid. Accepted values are
 * written to both App.Player.Properties and the handler's current profile, then saved and pushed
 * to the handler. The avatar button opens FacebookPhotoPopup when no offline Facebook id is
 * stored, otherwise SetProfileImage.
 */
using UnityEngine;

public class EditPlayerProfile : MonoBehaviour
{
	[SerializeField]
	public UIInput NameInput;

	[SerializeField]
	public UIInput LocationInput;

	[SerializeField]
	public AvatarSlot AvatarSprite;

	[SerializeField]
	public GameObject editProfilePicButton;

	[SerializeField]
	private GameObject editsSavedText;

	[SerializeField]
	private GameObject closeButton;

	[SerializeField]
	private GameObject facebookButton;

	private string cachedName = string.Empty;
	private string cachedLocation = string.Empty;

	public void Awake()
	{
		// The string names the handler method below that receives the plugin's update
		// notification.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFacebookPluginUpdate");
		UIEventListener.Get(editProfilePicButton).onClick += OnEditButtonClick;
		UIEventListener.Get(closeButton).onClick += OnClosePopup;
	}

	private void OnDestroy()
	{
		UIEventListener.Get(editProfilePicButton).onClick -= OnEditButtonClick;
	}

	private void OnEnable()
	{
		// Returns before touching App.Player when the handler or its current profile is missing,
		// so the inputs keep whatever text they last had.
		if (MonoSingleton<UIPlayerProfileHandler>.Instance == null ||
			MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile == null)
		{
			return;
		}

		cachedName = App.Player.Properties.profile_name;
		cachedLocation = App.Player.Properties.profile_location;

		NameInput.text = App.Player.Properties.profile_name;
		LocationInput.text = App.Player.Properties.profile_location;

		// If profile Pic is already set
		if (App.Player.Properties.profile_avatar_id == MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.Avatar)
		{
			AvatarSprite.SetAvatarSprite(MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile, false);
		}
		else
		{
			// When the stored avatar id differs from the profile's, the stored id and offline
			// Facebook id drive the avatar, and the saved-edits text is shown.
			AvatarSprite.SetAvatarSprite(App.Player.Properties.profile_avatar_id, App.Player.Properties.offline_fb_id, false);
			if (!editsSavedText.activeSelf)
			{
				NGUITools.SetActive(editsSavedText, true);
			}
		}

		NGUITools.SetActive(facebookButton, true);
	}

	private void OnFacebookPluginUpdate(Notification notification)
	{
		// Notifications are ignored until the plugin reports a Facebook user id; empty stored
		// fields never overwrite what the inputs already show.
		if (string.IsNullOrEmpty(FacebookPlugin.userFbid))
		{ return; }

		if (!string.IsNullOrEmpty(App.Player.Properties.profile_name))
		{
			NameInput.text = App.Player.Properties.profile_name;
		}
		if (!string.IsNullOrEmpty(App.Player.Properties.profile_location))
		{
			LocationInput.text = App.Player.Properties.profile_location;
		}
		if (!string.IsNullOrEmpty(App.Player.Properties.offline_fb_id))
		{
			// The fixed "facebook" avatar id makes the slot load the picture for the stored
			// Facebook id.
			AvatarSprite.SetAvatarSprite("facebook", App.Player.Properties.offline_fb_id, false);
		}

		if (!editsSavedText.activeSelf)
		{
			NGUITools.SetActive(editsSavedText, true);
		}
	}

	private void OnEditButtonClick(GameObject sender)
	{
		if (string.IsNullOrEmpty(App.Player.Properties.offline_fb_id))
		{
			UIPlayerProfileHandler.popUpManager.ShowPopUp<FacebookPhotoPopup>();
		}
		else
		{
			UIPlayerProfileHandler.popUpManager.ShowPopUp<SetProfileImage>();
		}
	}

	private bool SavePlayerName(string entered)
	{
		// The filtered text decides emptiness and is what gets stored, but Objectionable.Valid is
		// given the raw input; for example "Joe$ " becomes "Joe".
		string formatted = GetValidCharString(entered);
		if (string.IsNullOrEmpty(formatted))
		{ return false; }

		if (!Objectionable.Valid(entered))
		{ return false; }

		App.Player.Properties.profile_name = formatted;
		MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.name = formatted;

		return true;
	}

	private bool SavePlayerLoc(string entered)
	{
		string formatted = GetValidCharString(entered);
		if (string.IsNullOrEmpty(formatted))
		{ return false; }

		if (!Objectionable.Valid(entered))
		{ return false; }

		App.Player.Properties.profile_location = formatted;
		MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.Location = formatted;

		return true;
	}

	/// <summary>
	/// Keeps only letters, digits, whitespace and punctuation, then trims the result; "  Ann ☺ "
	/// yields "Ann", and input made only of symbols yields an empty string.
	/// </summary>
	private string GetValidCharString(string toCheck)
	{
		string output = string.Empty;

		foreach (char c in toCheck)
		{
			if (char.IsLetterOrDigit(c) || char.IsWhiteSpace(c) || char.IsPunctuation(c))
			{
				output += c;
			}
		}
		return output.Trim();
	}

	public void OnSubmitName(string name)
	{
		// The name is read from NameInput.text, not from the name argument.
		bool success = SavePlayerName(NameInput.text);

		// The saved text is only switched while hidden, so once shown a later rejected save does
		// not hide it again.
		if (!editsSavedText.activeSelf)
		{
			NGUITools.SetActive(editsSavedText, success);
		}
		// The club is synced only when the user has club info, so clubs can pick up the new name.
		if (MonoSingletonSelfGenerating<ClubManager>.Instance != null && ClubManager.userClubInfo != null)
		{
			MonoSingletonSelfGenerating<ClubManager>.Instance.sync(true, 0);
		}

		// Player state is saved and the handler refreshed even when the save was rejected.
		App.Player.SaveState();
		MonoSingleton<UIPlayerProfileHandler>.Instance.UpdatePlayerProperties();
	}

	public void OnSubmitLocation(string location)
	{
		bool success = SavePlayerLoc(LocationInput.text);

		if (!editsSavedText.activeSelf)
		{
			NGUITools.SetActive(editsSavedText, success);
		}

		App.Player.SaveState();
		MonoSingleton<UIPlayerProfileHandler>.Instance.UpdatePlayerProperties();
	}

	private void OnClosePopup(GameObject sender)
	{	}
}
