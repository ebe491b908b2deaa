/*
 * Runs a two-day countdown for a machine in the freePreview state. Each machine's start time lives
 * in a static dictionary shared by all instances. The dictionary is loaded once from PlayerPrefs
 * and saved back when a new machine starts its preview. After the first freePreview update, a
 * FrameSkipper calls slowUpdate to refresh the remaining-time label. When time runs out, the
 * FrameSkipper is removed, machine button states are re-checked and OnDataReady is posted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class MachineNewTemporaryUnlock : MachineDisplay
{
	public UILabel newUnlockedForLabel;
	public UILabel unlockedTime;
	
	public static Dictionary<string, DateTime> machineNameToTemporaryTestTime = new Dictionary<string, DateTime>();
	private static bool dataLoaded = false;
	/// <summary>
	/// Length of the preview in days. It is cast to int when the countdown TimeSpan is built.
	/// </summary>
	private static double temporaryFreeTime = 2;

	private const string FMT = "yyyy-MM-dd HH:mm:ss.fff";
	public const string PREFS_machineNameToTemporaryTestTime_Key = "PREFS_machineNameToTemporaryTestTime_Key";

	private void Awake()
	{
		if (newUnlockedForLabel != null)
		{
			// Wraps the localized NEW! text in an NGUI color tag ahead of the unlock caption.
			newUnlockedForLabel.text = "[FFFFFF]" + Localization.Localize("NEW!") + "[-] " + Localization.Localize("tempUnlock_unlockFor", "UNLOCKED FOR");
		}
	}

	private bool thisMachineChecked = false;//used during the update loop to prevent recalculation each frame.
	private DateTime startedTime;
	TimeSpan oneSecond = new TimeSpan(0,0,1);
	private TimeSpan currTimeSpan;
	FrameSkipper frameSkipper;
	void OnDestroy()
	{
		if (frameSkipper != null)
		{
			frameSkipper.updateLogic -= slowUpdate;
		}
		CancelInvoke("waitForCarouselReady");
	}

	private static void loadDataFromPrefs()
	{
		// The static flag means PlayerPrefs is read once per session, whichever instance or static
		// call comes first.
		if (dataLoaded) 
		{
			return;
		}
		dataLoaded = true;

		string savedData = PlayerPrefs.GetString(PREFS_machineNameToTemporaryTestTime_Key, string.Empty);
		if (savedData == string.Empty) {
			return;
		}
		// Saved data is name,timestamp pairs with a trailing comma; for example, two machines give
		// four entries once the empty one is dropped. Keys are unique because they were written
		// from the dictionary.
		string[] commaSeparated = savedData.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < commaSeparated.Length; i += 2) {
			string machineName = commaSeparated[i] ;
			DateTime dt = DateTime.ParseExact(commaSeparated[i + 1], FMT, CultureInfo.InvariantCulture);
			machineNameToTemporaryTestTime.Add(machineName, dt);
		}
	}

	private void saveDataToPrefs()
	{
		string savedData = string.Empty;
		foreach (KeyValuePair<string, DateTime> kvp in machineNameToTemporaryTestTime) {
			savedData += kvp.Key + "," + kvp.Value.ToString(FMT) + ",";
		}
		PlayerPrefs.SetString(PREFS_machineNameToTemporaryTestTime_Key, savedData);
		PlayerPrefs.Save();
	}

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		if (state == MachineStateManager_03.MachineButtonState.freePreview)
		{
			// thisMachineChecked is set only in play mode, so the lookup and FrameSkipper setup
			// run once per instance.
			if (!thisMachineChecked)
			{
				if (Application.isPlaying)
				{
					thisMachineChecked = true;
					loadDataFromPrefs();
					if (machineNameToTemporaryTestTime.ContainsKey(machineName))
					{
						startedTime = machineNameToTemporaryTestTime[machineName];
						// Example: a preview started 30 hours ago leaves 2 days minus 30 hours =
						// 18 hours. That is shown as 0 : 18 : 0 : 0, without the zero padding that
						// slowUpdate adds.
						currTimeSpan = new TimeSpan((int)temporaryFreeTime, 0, 0, 0) - DateTimeCheat.GetSimulatedUTCDateTime().Subtract(startedTime);
						unlockedTime.text = currTimeSpan.Days + " : " + currTimeSpan.Hours + " : " + currTimeSpan.Minutes + " : " + currTimeSpan.Seconds;
					}
					else
					{
						// A first-seen machine starts its preview now and is persisted right away.
						// Its label is filled on the next slowUpdate.
						machineNameToTemporaryTestTime.Add(machineName, DateTimeCheat.GetSimulatedUTCDateTime());
						startedTime = DateTimeCheat.GetSimulatedUTCDateTime();
						saveDataToPrefs();
					}

					// Set up regular "check in" for machine state changes
					if (frameSkipper == null)
					{
						frameSkipper = gameObject.AddComponent<FrameSkipper>();
						frameSkipper.updateLogic += slowUpdate;
					}
				}
			}
		}
	}

	void slowUpdate()
	{
		currTimeSpan = new TimeSpan((int)temporaryFreeTime, 0, 0, 0) - DateTimeCheat.GetSimulatedUTCDateTime().Subtract(startedTime);
		// Zero or negative remaining time ends the countdown.
		if (currTimeSpan.TotalSeconds > 0)
		{
			unlockedTime.text = currTimeSpan.Days + " : " + String.Format("{0:00}", currTimeSpan.Hours) + " : " + String.Format("{0:00}", currTimeSpan.Minutes) + " : " + String.Format("{0:00}", currTimeSpan.Seconds);
		}
		else
		{
			// Remove machine update loop
			if (frameSkipper)
			{
				frameSkipper.updateLogic -= slowUpdate;
				GameObject.Destroy(frameSkipper);
			}

			lockMachine();
		}
	}

	void lockMachine()
	{
		// Refresh the machine states
		if (MonoSingleton<MachineStateManager_03>.Instance != null)
		{
			MonoSingleton<MachineStateManager_03>.Instance.OnCheckMachineButtonStates();
		}

		NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");
	}

	public static bool isTemporaryTimeExpired(string machineName)
	{
		loadDataFromPrefs();
		if (machineNameToTemporaryTestTime.ContainsKey(machineName))
		{
			// True only for a machine whose stored start is at least two days old. A machine with
			// no entry counts as not expired.
			double timeSinceLastUnlocked = DateTimeCheat.GetSimulatedUTCDateTime().Subtract(machineNameToTemporaryTestTime[machineName]).TotalDays;
			if (timeSinceLastUnlocked < temporaryFreeTime)
			{
				return false;
			}

			return true;
		}
		return false;
	}

	public static bool isNewTemporaryUnlocked(string machineName)
	{
		return false;
	}

}
