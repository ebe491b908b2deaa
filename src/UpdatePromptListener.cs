// Shows the update prompt window when UpdatePrompt announces "OnUpdatePrompt": the server's message, an update button
// that opens the store address, and no close button when the update is required. An announcement made while the app
// is still starting waits for the first scene, since a scene load closes the window showing.
using System.Collections;
using UnityEngine;

public class UpdatePromptListener : MonoBehaviour
{
	private Hashtable pending;

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnUpdatePrompt");
	}

	private void OnUpdatePrompt(Notification n)
	{
		pending = n.data;
		if (!string.IsNullOrEmpty(Application.loadedLevelName))
		{
			ShowPending();
		}
	}

	private void OnLevelWasLoaded()
	{
		if (pending != null)
		{
			ShowPending();
		}
	}

	private void ShowPending()
	{
		Hashtable data = pending;
		pending = null;
		UpdateAppPrompt.Show((string)data["message"], Localization.Localize("update"), (string)data["url"], (bool)data["force"]);
	}
}
