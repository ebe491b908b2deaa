/*
 * Shows or hides a machine button's labels, banners, lock squares and buttons for a
 * MachineStateManager_03.MachineButtonState, then forwards the same state to the MachineDisplay
 * listeners in updateListeners. While Downloading is true, no state-specific element is switched
 * on and the downloading indicators are shown instead. updateButtonDisplay clears everything only
 * when the state or the download flag changed since the previous call, so repeated calls with the
 * same state leave the visible set untouched. Setting MachineName renames the GameObject and
 * pushes the name to each listener.
 */
using UnityEngine;
using System;

/// <summary>
/// 
/// This class is used to drive the display off machine buttons based on machine state
/// This class allows for quick prefab changes for experimental design.  Try to keep 
/// the show/hide logic per machine as simple as possible.
/// 
/// </summary>
public class MachineDisplayRoot_03 : MonoBehaviour
{
	//basic utility variables
	private string machineName;// (read from slotsprototype).
	/// <summary>
	/// updateListeners must be assigned before this is set, because the setter walks it. Listeners
	/// added afterwards do not receive the name.
	/// </summary>
	public string MachineName
	{
		get
		{
			return machineName;
		}
		set
		{
			machineName = value;
			gameObject.name = "MachineDisplayRoot_" + machineName;
			for (int i = 0; i < updateListeners.Length; i++)
			{
				if (updateListeners[i] != null)
				{
					updateListeners[i].machineName = MachineName;
				}
			}
		}
	}
	//text labels
	public GameObject t_comingSoonLabel;
	public GameObject t_vipEarlyAccessLabel;
	public GameObject t_freePreviewLabel;
	public GameObject t_bigWinCollection;
	public GameObject t_limitedTimeEventLabel;

	//banners
	public GameObject c_popOutYellowBanner;
	public GameObject c_staticYellowBanner;
	public GameObject c_vipBadge;

	//squares
	public GameObject c_leftLockSquare;
	public GameObject c_vipLeftLockSquare;

	//buttons
	public GameObject b_jackpot;
	public GameObject b_addToCalendar;
	public GameObject b_infoButton;
	public GameObject b_commingSoonDownloading;
	public GameObject b_limitedTimeEvent;

	//update helpers
	public MachineDisplay[] updateListeners;

	//flags
	public bool machineStateChanged = false;

	//downloading data
	bool lastDownloadingState = false;
	bool downloading = false;
	/// <summary>
	/// Records the previous value so updateButtonDisplay can detect a change. Only switching to
	/// true raises machineStateChanged.
	/// </summary>
	public bool Downloading
	{
		get
		{
			return downloading;
		}
		set
		{
			lastDownloadingState = downloading;
			downloading = value;
			if (downloading)
			{
				machineStateChanged = true;
			}
		}
	}

	//current state
	public MachineStateManager_03.MachineButtonState currentState
	{
		get;
		private set;
	}

	//Events
	public Action<MachineStateManager_03.MachineButtonState> onUpdate = delegate {};

	/// <summary>
	/// c_vipLeftLockSquare is the only optional element here; every other reference must be
	/// assigned.
	/// </summary>
	void hideAll()
	{
		t_comingSoonLabel.SetActive(false);
		t_vipEarlyAccessLabel.SetActive(false);
		t_freePreviewLabel.SetActive(false);
		t_bigWinCollection.SetActive(false);
		t_limitedTimeEventLabel.SetActive(false);

		c_popOutYellowBanner.SetActive(false);
		c_staticYellowBanner.SetActive(false);
		c_vipBadge.SetActive(false);

		c_leftLockSquare.SetActive(false);
		if (c_vipLeftLockSquare)
		{
			c_vipLeftLockSquare.SetActive(false);
		}

		b_jackpot.SetActive(false);
		b_addToCalendar.SetActive(false);
		b_infoButton.SetActive(false);
		b_commingSoonDownloading.SetActive(false);
		b_limitedTimeEvent.SetActive(false);
	}


	public void updateButtonDisplay(MachineStateManager_03.MachineButtonState state, bool softUpdate = false)
	{
		// Does nothing unless the loaded scene's name contains mainmenu, compared
		// case-insensitively.
		if(!Application.loadedLevelName.ToLower().Contains("mainmenu"))
		{
			return;
		}
		// We don't want to interrupt the scroll while this update function is called
		// except when the state changed.
		if(this.currentState != state || lastDownloadingState != downloading)
		{
			hideAll();
		}
		// Syncing here means the next call with the same state and download flag skips hideAll.
		lastDownloadingState = downloading;
		this.currentState = state;
		// Downloading takes priority over state. currentState is still recorded, but only the
		// downloading button is shown, plus the coming-soon label except for dragon_studio_game.
		if(this.Downloading)
		{
			if(SlotsApp.game!=GlobalGameNames.GameNames.dragon_studio_game)
				t_comingSoonLabel.SetActive(true);
			b_commingSoonDownloading.SetActive(true);
		}
		else
		{

			// States without a case switch nothing on; after a change, hideAll has already cleared
			// the button.
			switch(state)
			{
				case (MachineStateManager_03.MachineButtonState.available):
				t_bigWinCollection.SetActive(true);
				b_jackpot.SetActive(true);
				b_infoButton.SetActive(true);
				break;
				case (MachineStateManager_03.MachineButtonState.freePreview):
				t_freePreviewLabel.SetActive(true);
				c_staticYellowBanner.SetActive(true);
				c_leftLockSquare.SetActive(true);
				b_jackpot.SetActive(true);
				b_infoButton.SetActive(true);
				break;
				case (MachineStateManager_03.MachineButtonState.lockedLevel):
				t_bigWinCollection.SetActive(true);
				c_leftLockSquare.SetActive(true);
				c_popOutYellowBanner.SetActive(true);
				b_jackpot.SetActive(true);
				b_infoButton.SetActive(true);
				break;
				case (MachineStateManager_03.MachineButtonState.lockedVipLevel):
				t_bigWinCollection.SetActive(true);
				if (c_vipLeftLockSquare)
				{
					c_vipLeftLockSquare.SetActive(true);
				}
				b_jackpot.SetActive(true);
				b_infoButton.SetActive(true);
				break;
				case (MachineStateManager_03.MachineButtonState.availableWMachineLevel):
				b_jackpot.SetActive(true);
				b_infoButton.SetActive(true);
				break;

				// Both limited-time event states show only the event label and button, without the
				// jackpot or info buttons.
				case (MachineStateManager_03.MachineButtonState.limitedTimeEventLocked):
				case (MachineStateManager_03.MachineButtonState.limitedTimeEventAvailable):
				t_limitedTimeEventLabel.SetActive(true);
				b_limitedTimeEvent.SetActive(true);
				break;

				case (MachineStateManager_03.MachineButtonState.vipEarlyAccessAvailable):
				t_vipEarlyAccessLabel.SetActive(true);
				c_vipBadge.SetActive(true);
				b_jackpot.SetActive(true);
				b_infoButton.SetActive(true);
				break;
				case (MachineStateManager_03.MachineButtonState.lockedCommingSoon):
				case (MachineStateManager_03.MachineButtonState.vipEarlyAccessLocked):
				t_vipEarlyAccessLabel.SetActive(true);
				c_vipBadge.SetActive(true);
				c_popOutYellowBanner.SetActive(true);
				b_jackpot.SetActive(true);
				b_infoButton.SetActive(true);
				break;
				case (MachineStateManager_03.MachineButtonState.vipLocked):
				case (MachineStateManager_03.MachineButtonState.vipLevelAvailable):
				t_bigWinCollection.SetActive(true);
				if (c_vipLeftLockSquare)
				{
					c_vipLeftLockSquare.SetActive(false);
				}
				b_jackpot.SetActive(true);
				b_infoButton.SetActive(true);
				break;
				case (MachineStateManager_03.MachineButtonState.vipAvailable):
				t_bigWinCollection.SetActive(true);
				c_vipBadge.SetActive(true);
				c_popOutYellowBanner.SetActive(true);
				b_jackpot.SetActive(true);
				b_infoButton.SetActive(true);
				break;
			}
		}

		// Listeners get the state even while downloading. softUpdate selects which of the two
		// MachineDisplay hooks runs.
		for (int i = 0; i < updateListeners.Length; i++)
		{
			if (updateListeners[i] != null)
			{
				if (softUpdate)
				{
					updateListeners[i].softUpdate(state);
				}
				else
				{
					updateListeners[i].onUpdate(state);
				}
			}
		}
	}
}
