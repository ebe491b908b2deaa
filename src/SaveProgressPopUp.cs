/*
 * Shows the player's support id and link code so progress can be restored elsewhere, and can mail
 * them through the contacts plugin. On enable it checks connectivity, registers the server-failure
 * observer, requests a data flush, fills the label and adds an overlay. The global
 * sendSaveProgressInfo event sends the mail and closes the popup shortly after.
 */
using System.Collections;
using UnityEngine;

public class SaveProgressPopUp : MonoBehaviour
{

	[SerializeField]
	private UILabel linkCodeInfoLabel;

	public void Awake()
	{
		EventExtension.AddGlobalEventListener(this, "sendSaveProgressInfo", sendSaveProgressInfo, 1);
	}

	public void OnEnable()
	{
		if (!App.ApiRequester.Reachable() || UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			UpdateAppPrompt.Show(Localization.Localize("connected_internet"), Localization.Localize("OK"));
			NGUITools.SetActive(this.gameObject, false);
			return;
		}
		SaveGameManager.Instance.AddObserverServerFail();
		ServerHandler.Instance.RequestDataFlush(false);
		updateProgressInformation();
		SlotsEngine.Instance.AddOverlay("SaveProgressPopUp");
	}

	public void updateProgressInformation(bool isNewInformation = false)
	{
		string pattern = "{0}: {1}\n{2}: {3}";
		if (isNewInformation)
		{
			// When isNewInformation is set, both captions get the localized new prefix, giving a
			// new support id line above a new link code line.
			pattern = Localization.Localize("new_lower") + " {0}: {1}\n" + Localization.Localize("new_lower") + " {2}: {3}";
		}
		linkCodeInfoLabel.text	=	string.Format(pattern
		                                          ,Localization.Localize("support_id"), App.Player.support
		                                          ,Localization.Localize("link_code"), App.Player.linkCode);
	}

	public void sendSaveProgressInfo(IEventObject obj)
	{
		string subject = string.Format(Localization.Localize("save_progress_mail_subject"), App.Configuration.appConfig.gameName);
		string body = string.Format(Localization.Localize("save_progress_mail_body"), App.Player.support, App.Player.linkCode);
		
		Debug.Log("SaveProgressPopUp : sendSaveProgressInfo "+ subject);
		pririto.plugins.ContactsPlugin.sendMail(subject, body, string.Empty);
		// The popup closes 0.2 seconds after sendMail is called, not in the same frame.
		StartCoroutine(DelayDisable());
	}

	IEnumerator DelayDisable()
	{
		yield return new WaitForSeconds(.2f); 
		NGUITools.SetActive(this.gameObject, false);
	}

	public void OnDisable()
	{
		SlotsEngine.Instance.RemoveOverlay("SaveProgressPopUp");
	}

	private void OnDestroy()
	{
		EventExtension.RemoveGlobalEventListener(this, "sendSaveProgressInfo", sendSaveProgressInfo);
	}
}
