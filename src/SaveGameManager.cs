/*
 * Self-creating singleton that reacts to save and restore server notifications and opens the
 * save-progress popups. Flags guard observer registration, so repeated calls from the popups
 * register each notification only once. The handlers show an error prompt or open the success or
 * new-progress window.
 */
using UnityEngine;

public class SaveGameManager : MonoSingletonSelfGenerating<SaveGameManager>
{
	private bool observerServerFail;
	private bool observerImport;
	private const int LEVELUP_ADVICE = 30;
	private const int DELAY_ADVICE = 4;

	public void AddObserverServerFail()
	{
		if (!observerServerFail)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnServerFailed");
			observerServerFail = true;
		}
	}

	public void AddObserverImport()
	{
		if (!observerImport)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnServerImportFailed");
			NotificationCenter.DefaultCenter.AddObserver(this, "OnServerImportResponded");
			observerImport = true;
		}
	}

	public void showNewProgressInfo()
	{
		SaveProgressPopUp window = ConnectionlessPopupManager.GetWindow<SaveProgressPopUp>();
		OtherWindowsManager.Instance.ShowWindow(window.gameObject, 10);
		window.updateProgressInformation(true);
	}

	public void showSaveProgressAdvice()
	{
		// Only exactly level 30 schedules the popup, 4 seconds later, and Invoke finds the method
		// below by name.
		if (App.Player.level == LEVELUP_ADVICE)
		{
			Invoke("onInvokeShowSaveProgressPopup", DELAY_ADVICE);
		}
	}

	private void onInvokeShowSaveProgressPopup()
	{
		ConnectionlessPopupManager.EnableWindow<SaveProgressPopUp>(10, true);
	}
	
	private void OnServerFailed(Notification notif)
	{
		UpdateAppPrompt.Show(Localization.Localize("error_save_message"), Localization.Localize("OK"));
	}
	
	/// <summary>
	/// This handler runs only after AddObserverImport has registered this object.
	/// </summary>
	private void OnServerImportResponded(Notification notif)
	{
		Debug.Log("OnServerResponded: RestoreProgressPopUp");
		ConnectionlessPopupManager.EnableWindow<SuccessProgressPopup>(128, true);
	}
	
	private void OnServerImportFailed(Notification notif)
	{
		Debug.Log("RestoreProgressPopUp OnServerFailed");
		UpdateAppPrompt.Show(Localization.Localize("error_restore_message"), Localization.Localize("OK"));
	}
}
