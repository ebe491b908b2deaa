/*
 * Stores typed text from OnEmailLabelInput and, on the global OnClickUpdateMail event, shows the
 * error label for empty or malformed input; otherwise it saves the email on the player, hides the
 * popup, reports it to the challenge tracker and asks for a server data flush when the API is
 * reachable.
 */
using System.Text.RegularExpressions;

using UnityEngine;

/*EmailCollectionPopUp class*/
public class EmailCollectionPopUp : MonoBehaviour
{
	[SerializeField]private UILabel errorMessageLabel;
	[SerializeField]private UILabel emailInputLabel;
	private string userEmail = string.Empty;

	public void Awake()
	{
		// Removed in OnDestroy, so the handler stays registered even while the popup is disabled.
		this.AddGlobalEventListener("OnClickUpdateMail", OnClickUpdateMail);
	}
	
	public void OnEnable()
	{
		NGUITools.SetActive(errorMessageLabel.gameObject, false);
		emailInputLabel.text = Localization.Localize("add_email_address", "Email Address");
	}

	public void OnEmailLabelInput(string input)
	{
		this.userEmail = input;
		NGUITools.SetActive(errorMessageLabel.gameObject, false);
	}
	
	public void OnClickUpdateMail(IEventObject obj)
	{
		if (this.userEmail.Length == 0)
		{
			NGUITools.SetActive(errorMessageLabel.gameObject, true);
		}
		else if (!this.isValidEmail(userEmail))
		{
			NGUITools.SetActive(errorMessageLabel.gameObject, true);
		}
		else
		{
			App.Player.Email = userEmail;
			App.Player.SaveState();
			NGUITools.SetActive(gameObject, false);
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.EmailAdded();
			if (App.ApiRequester.Reachable())
			{
				DefaultHandler<ServerHandler>.Instance.RequestDataFlush();
			}
		}
	}
	
	private bool isValidEmail(string email)
	{
		return new Regex("\\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\\Z", RegexOptions.IgnoreCase).IsMatch(email);
	}

	private void OnDestroy()
	{
		this.RemoveGlobalEventListener("OnClickUpdateMail", OnClickUpdateMail);
	}
}
