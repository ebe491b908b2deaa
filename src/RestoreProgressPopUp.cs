/*
 * Collects a support id and link code and asks the server to import saved progress for them.
 * Opening is refused when the network or API is unreachable. Otherwise old input is cleared and an
 * overlay is registered. The global sendRestoreProgressInfo event triggers validation and the
 * import request, and SaveGameManager later reports success or failure.
 */
using UnityEngine;

public class RestoreProgressPopUp : MonoBehaviour
{

	[SerializeField] private UILabel supportIdLabel;
	[SerializeField] private UILabel linkCodeLabel;
	[SerializeField] private UILabel errorMessage;

	string supportId = string.Empty;
	string linkCode = string.Empty;

	public void Awake()
	{
		EventExtension.AddGlobalEventListener(this, "sendRestoreProgressInfo", sendRecoverRequest, 1);
	}

	public void OnEnable()
	{
		if (!App.ApiRequester.Reachable() || UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			UpdateAppPrompt.Show(Localization.Localize("connected_internet"), Localization.Localize("OK"));
			NGUITools.SetActive(this.gameObject, false);
			return;
		}
		// A player id of a single space is handled like being offline: the popup closes, and a
		// data flush is also requested.
		if (App.Player.id == " ")
		{
			UpdateAppPrompt.Show(Localization.Localize("connected_internet"), Localization.Localize("OK"));
			NGUITools.SetActive(this.gameObject, false);
			ServerHandler.Instance.RequestDataFlush(false);
			return;
		}

		supportId = string.Empty;
		linkCode = string.Empty;

		NGUITools.SetActive(errorMessage.gameObject, false);
		supportIdLabel.text = Localization.Localize("support_id") + " (ex. 1234-5678-9100)";
		linkCodeLabel.text = Localization.Localize("link_code");
		SlotsEngine.Instance.AddOverlay("RestoreProgressPopUp");
	}
	
	public void OnSupportIdInput (string input)
	{
		NGUITools.SetActive(errorMessage.gameObject, false);
		supportId = input;
	}

	public void OnLinkCodeInput (string input)
	{
		NGUITools.SetActive(errorMessage.gameObject, false);
		linkCode = input;
	}

	public void sendRecoverRequest(IEventObject obj)
	{
		// An empty field fails first and a support id without any dash fails next, so 12345678 is
		// rejected while 1234-5678 passes.
		if (supportId.Length == 0 || linkCode.Length == 0)
		{
			errorMessage.text = Localization.Localize("invalid_code", "Invalid Support Id or Link Code");
			NGUITools.SetActive(errorMessage.gameObject, true);
			return;
		}
		if (!supportId.Contains("-"))
		{
			errorMessage.text = Localization.Localize("invalid_support_id_dash", "Invalid Support Id, add dashes eg. 1234-5678-9100");
			NGUITools.SetActive(errorMessage.gameObject, true);
			return;
		}	
		// Observers are registered before the request, so SaveGameManager receives the import
		// response or failure notification.
		SaveGameManager.Instance.AddObserverImport();
		ServerHandler.Instance.importProgress(supportId, linkCode);
		NGUITools.SetActive(this.gameObject, false);
	}

	public void OnDisable()
	{
		// Pairs with the AddOverlay call in OnEnable.
		SlotsEngine.Instance.RemoveOverlay("RestoreProgressPopUp");
	}

	private void OnDestroy()
	{
		EventExtension.RemoveGlobalEventListener(this, "sendRestoreProgressInfo", sendRecoverRequest);
	}
}
