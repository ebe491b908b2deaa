/*
 * Shows a popup panel once per popupID after data is ready. Players above level 1 see it after
 * showDelay unless a PlayerPrefs flag already marks it seen, and players at level 1 or below get
 * the flag set without ever seeing it.
 */
using UnityEngine;

/// <summary>
/// Manages whether the update popup shows
/// </summary>
public class UpdatePopupManager : MonoBehaviour
{
	public UIPanel popupPanel;

	public int popupID = 1;
	public float showDelay = 0.75f;
	
	
	private bool popupSeen = false;
	private bool ranOnce = false;
	
	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}
	
	private void OnDataReady()
	{
		if (ranOnce)
		{
			return;
		}
		
		if (App.Player.level > 1)
		{
			ranOnce = true;
			Invoke("Show", showDelay);
		}
		else
		{
			SetPopupSeen();
		}
	}
	
	private void Show()
	{
		if (!PlayerPrefs.HasKey("popupSeen" + popupID))
		{
			NGUITools.SetActive(popupPanel.gameObject, true);
		}
		else
		{
			// Lock this popup so that they won't see it
			SetPopupSeen();
		}
	}
	
	private void Dismiss()
	{
		NGUITools.SetActive(popupPanel.gameObject, false);
		
		SetPopupSeen();
	}
	
	private void SetPopupSeen()
	{
		// For example, popupID 1 stores 1 under "popupSeen1".
		PlayerPrefs.SetInt("popupSeen" + popupID, 1);
		
		popupSeen = true;
	}
}
