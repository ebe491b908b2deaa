/*
 * Starts the first clubs sync once data is ready and the clubs feature is unlocked. In menu scenes
 * it then resyncs whenever the last sync is more than five minutes old. A failed or missing sync
 * response stops the periodic resync.
 */
using System;
using UnityEngine;

public class ClubSceneManager : MonoBehaviour
{
	private bool clubsSynched = false;

	private FrameSkipper frameSkipper;

	private bool isLobby
	{
		get
		{
			return Application.loadedLevelName.ToLower().Contains("menu");
		}
	}

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClubSyncResponse");

		if (this.frameSkipper == null)
		{
			this.frameSkipper = this.GetComponent<FrameSkipper>();
			this.frameSkipper.updateLogic += this.UpdateClubs;
		}
	}

	public void OnDataReady(Notification notification)
	{
		if (!FeatureLocker.FeatureExists("CLUBS") || !FeatureLocker.IsFeatureUnlocked("CLUBS", FeatureLocker.UNLOCK_REASON.LEVEL))
		{
			return;
		}

		// The flag is set when the request goes out, before any response, so repeated OnDataReady
		// calls don't stack syncs while one is pending.
		if (!this.clubsSynched)
		{
			ClubManager.Instance.sync(false);

			this.clubsSynched = true;
		}
	}

	public void UpdateClubs()
	{
		if (!this.clubsSynched || !this.isLobby) 
		{
			return;
		}
		
		// For example, a last sync at 10:00 checked at 10:06 gives 6 minutes, so another sync
		// starts.
		if ((DateTime.UtcNow - ClubManager.Instance.syncTime).TotalMinutes > 5)
		{
			ClubManager.Instance.sync(false);
		}
	}
	
	public void OnClubSyncResponse(Notification notification = null)
	{
		bool success = false;

		if (notification != null && notification.data != null && notification.data.Contains("success"))
		{
			success = (bool)notification.data["success"];
		}
		
		this.clubsSynched = success;
	}

	private void ShowClubsReport()
	{
		ConnectionlessPopupManager.EnableWindow<UIClubsDailyReport>(AbstractWindowsManager.WINDOW.CLUBS_DAILY_REPORT);
	}

}
