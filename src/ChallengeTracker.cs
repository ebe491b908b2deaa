/*
 * Keeps a list of challenge tasks, feeds game events into them, and saves the whole state to
 * PlayerPrefs as JSON. Game code calls the public event methods, such as Spun, Won or
 * PlayerReturned. Each one routes to a private helper that picks tasks by ChallengeType, plus an
 * optional threshold or machine id, and lets each task update its own progress. The helper then
 * posts the task's notification name when the task reports a change. Saved data is loaded once in
 * Start through init, and storeData writes nothing before that load, so an early save cannot
 * overwrite stored tasks with an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class ChallengeTracker : MonoSingletonSelfGenerating<ChallengeTracker> 
{
	/// <summary>
	/// Set by init. storeData does nothing until it is true, and resetData clears it so that init
	/// loads again.
	/// </summary>
	private	bool initialized = false;
	/// <summary>
	/// These PlayerPrefs keys are written together by storeData and read back by init: the task
	/// list JSON, the next id, the record amounts and the streak times.
	/// </summary>
	private string prefkey = "ChallengeTrackerData";
	private string prefkeyNextId = "ChallengeTrackerNextId";
	private string prefkeyWin = "ChallengeTrackerWin";
	private string prefkeyBalance = "ChallengeTrackerBalance";
	private string prefkeyLoginStart = "ChallengeTrackerLoginStart";
	private string prefkeyLoginNext = "ChallengeTrackerLoginNext";

	List<ChallengeTask> taskList = new List<ChallengeTask>();
	/// <summary>
	/// Next id handed out by addChallenge. It is saved, so ids keep rising across sessions instead
	/// of restarting at 1.
	/// </summary>
	int nextId = 1;

	/// <summary>
	/// Login streak window. loginStreakNext is one day after the last counted return, and
	/// PlayerReturned compares the current time against it.
	/// </summary>
	public DateTime loginStreakStart;
	public DateTime loginStreakNext;
	/// <summary>
	/// Highest single win and highest balance seen so far. They are kept as running maxima so the
	/// Record challenges can be set to them rather than added to.
	/// </summary>
	public decimal recordWinAmount;
	public decimal recordCreditBalance;

	
	public ChallengeTracker() {}
	
	
	void Awake()
	{
		// Registers for OnDataReady so record challenges are refreshed when player data arrives.
		// The handler ignores calls that come before init.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}
	
	void Start()
	{
		init();
	}
	
	void Update()
	{		
	}
	
	#region internal management
	
	void init()
	{
		if (initialized)
			return;
		
		// The other keys are read only when the task list key exists. storeData always writes all
		// of them at once, so they are present together.
		if (PlayerPrefs.HasKey(prefkey))
		{
			string jsonString = PlayerPrefs.GetString(prefkey);
			// Each element is a dictionary produced by ChallengeTask.serialize, and the task
			// rebuilds itself from it.
			List<object> parsed = (List<object>) Json.Deserialize(jsonString);
			foreach (IDictionary dict in parsed)
			{
				ChallengeTask ct = new ChallengeTask();
				ct.deserialize(dict);
				taskList.Add(ct);
			}
			
			if (PlayerPrefs.HasKey(prefkeyNextId))
				nextId = PlayerPrefs.GetInt(prefkeyNextId);
			// The amounts and times are saved with the current culture's ToString; a value that no
			// longer reads, after a change of culture, counts as 0 or DateTime.MinValue, a new player's.
			if (PlayerPrefs.HasKey(prefkeyWin))
				recordWinAmount = Player.ParseSavedDecimal(prefkeyWin);
			if (PlayerPrefs.HasKey(prefkeyBalance))
				recordCreditBalance = Player.ParseSavedDecimal(prefkeyBalance);
			if (PlayerPrefs.HasKey(prefkeyLoginStart))
				loginStreakStart = Player.ParseSavedDate(prefkeyLoginStart, DateTime.MinValue);
			if (PlayerPrefs.HasKey(prefkeyLoginNext))
				loginStreakNext = Player.ParseSavedDate(prefkeyLoginNext, DateTime.MinValue);
		}

		initialized = true;
	} // end init()
	
	/// <summary>
	/// Deletes every saved key and empties the task list, then runs init again. With the keys gone,
	/// init loads nothing and only marks the tracker initialized.
	/// </summary>
	public void resetData()
	{
		PlayerPrefs.DeleteKey(prefkey);
		PlayerPrefs.DeleteKey(prefkeyNextId);
		PlayerPrefs.DeleteKey(prefkeyWin);
		PlayerPrefs.DeleteKey(prefkeyBalance);
		PlayerPrefs.DeleteKey(prefkeyLoginStart);
		PlayerPrefs.DeleteKey(prefkeyLoginNext);
		taskList.Clear();
		initialized = false;
		init();
	}
	
	public void storeData()
	{
		if (!initialized)
			return;
		
		List<object> serialized = new List<object>();
		foreach (ChallengeTask ct in taskList)
		{
			serialized.Add(ct.serialize());
		}
		string json = MiniJSON.Json.Serialize(serialized);
		PlayerPrefs.SetString(prefkey, json);
		PlayerPrefs.SetInt(prefkeyNextId, nextId);
		PlayerPrefs.SetString(prefkeyWin, recordWinAmount.ToString());
		PlayerPrefs.SetString(prefkeyBalance, recordCreditBalance.ToString());
		PlayerPrefs.SetString(prefkeyLoginStart, loginStreakStart.ToString());
		PlayerPrefs.SetString(prefkeyLoginNext, loginStreakNext.ToString());
	} // end storeData()

	#endregion internal management

	#region public calls
	
	
	/// <summary>
	/// Creates a task with the next id and returns that id, which later calls use to query or
	/// remove it. target is the progress needed. param is the threshold used by the IfAbove and
	/// tournament checks. extra holds a machine id, or the list of machines already played.
	/// </summary>
	public int addChallenge(ChallengeType subject, string notif, decimal target = new decimal(), decimal param = new decimal(), string extra = "", bool sticky = true, bool accumulate = true)
	{
		ChallengeTask ct = new ChallengeTask();
		ct.id = nextId;
		nextId++;
		ct.subject = subject;
		ct.notif = notif;
		ct.target = target;
		ct.param = param;
		ct.extra = extra;
		ct.sticky = sticky;
		ct.accumulate = accumulate;
		taskList.Add(ct);
		// A login streak challenge starts at 1 so that the current day counts.
		if (subject == ChallengeType.ReturnDaysInARow)
			ct.progress = 1;
		// Schedules one status refresh a second later. Because of the IsInvoking check, adding
		// many challenges in a row still causes only one refresh.
		if (!IsInvoking("setInitialChallengeStatus")) {
			Invoke("setInitialChallengeStatus", 1);
		}
		return ct.id;
	} // end addChallenge()
	
	public void OnDataReady() {
		if (!initialized)
			return;
		if (IsInvoking("setInitialChallengeStatus"))
			return;
		Invoke("setInitialChallengeStatus", 1);
	}

	/// <summary>
	/// Brings record challenges up to date with the current state: balance, house prize level,
	/// player level, VIP level and best win. It then runs the login streak check.
	/// </summary>
	void setInitialChallengeStatus() {
		CreditBalance(App.Player.credits); // automatically updates whatever max was reached
		if (QueensFavorManager.Instance != null)
			StartCoroutine(SetProgress(ChallengeType.RecordHousePrizeLevel, QueensFavorManager.Instance.PlayerLevel));
		StartCoroutine(SetProgress(ChallengeType.RecordPlayerLevel, App.Player.level));
		StartCoroutine(SetProgress(ChallengeType.RecordVIPLevel, DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2)));
		StartCoroutine(SetProgress(ChallengeType.RecordWinAmount, recordWinAmount));
		PlayerReturned();
	} // end setInitialChallengeStatus()
	
	public void removeChallenge(int id)
	{
		removeChallenge(getChallenge(id));
	} // end removeChallenge(id)
	
	public void removeChallenge(ChallengeTask ct)
	{
		if (ct == null)
			return;
		taskList.Remove(ct);
	} // end removeChallenge(ct)
	
	public ChallengeTask getChallenge(int id)
	{
		foreach (ChallengeTask ct in taskList)
		{
			if (ct.id == id)
				return ct;
		}
		return null;
	} // end getChallenge()
	
	public float getChallengePercent(int id)
	{
		ChallengeTask ct = getChallenge(id);
		if (ct == null)
			return 0;
		return ct.getPercent();
	} // end getChallengePercent()
	
	public bool isChallengeComplete(int id)
	{
		ChallengeTask ct = getChallenge(id);
		if (ct == null)
			return false;
		return ct.isComplete();
	} // end isChallengeComplete()

	public void CompleteChallenge(int id)
	{
		ChallengeTask ct = getChallenge(id);
		if (ct == null)
			return;
		// Adds the full target through the task's own gainProgress, and notifies only if the task
		// reports a change.
		if (ct.gainProgress(ct.target))
			notify(ct);
	}
	
	#endregion public calls
	
	#region action management
	
	/// <summary>
	/// All the helpers below touch only tasks of the given type, and call notify only when the
	/// task's gainProgress or setProgress returns true.
	/// </summary>
	void gainProgress(ChallengeType t, decimal amt)
	{
		foreach (ChallengeTask ct in taskList)
		{
			if (ct.subject == t && ct.gainProgress(amt))
				notify(ct);
		}
	} // end gainProgress()
	
	/// <summary>
	/// param is the event's value and ct.param is the task's threshold; the event counts when it
	/// reaches the threshold. Example: a task with param 1000 counts a 1500 win but not a 500 win.
	/// </summary>
	void gainProgressIfAbove(ChallengeType t, decimal amt, decimal param)
	{
		foreach (ChallengeTask ct in taskList)
		{
			if (ct.subject == t && param >= ct.param && ct.gainProgress(amt))
				notify(ct);
		}
	} // end gainProgressIfAbove()
	
	void gainProgressIfExtra(ChallengeType t, decimal amt, string extra)
	{
		foreach (ChallengeTask ct in taskList)
		{
			if (ct.subject == t && extra == ct.extra && ct.gainProgress(amt))
				notify(ct);
		}
	} // end gainProgressIfExtra()
	
	/// <summary>
	/// ct.extra works as a comma-separated list of the machine ids already counted. Example: extra
	/// starts empty, and a spin on m1 makes it "m1," and adds 1. A second m1 spin is then skipped
	/// by the Contains check.
	/// </summary>
	void gainProgressIfNotInExtra(ChallengeType t, decimal amt, string extra)
	{
		foreach (ChallengeTask ct in taskList)
		{
			if (ct.subject != t)
				continue;
			if (("," + ct.extra + ",").Contains("," + extra + ","))
				continue;
			ct.extra = ct.extra + extra + ",";
			if (ct.gainProgress(amt))
				notify(ct);
		}
	} // end gainProgressIfNotInExtra()

	void clearProgress(ChallengeType t)
	{
		foreach (ChallengeTask ct in taskList)
		{
			if (ct.subject == t)
				ct.progress = 0;
		}
	} // end clearProgress();

	/// <summary>
	/// Sets progress to an absolute value. This suits Record challenges, whose value is a maximum
	/// or a level rather than a count.
	/// </summary>
	void setProgress(ChallengeType t, decimal amt)
	{
		foreach (ChallengeTask ct in taskList)
		{
			if (ct.subject == t && ct.setProgress(amt))
				notify(ct);
		}
	} // end setProgress()

	/// <summary>
	/// Same as setProgress, but walks the task list through AsyncExecution.MultiAsync and waits for
	/// it to finish.
	/// </summary>
	IEnumerator SetProgress(ChallengeType t, decimal amt)
	{
		yield return StartCoroutine(AsyncExecution.Instance.MultiAsync(taskList, (ChallengeTask ct) => {
			if (ct.subject != t)
				return;
			if (ct.setProgress(amt))
				notify(ct);
		}, 1));
	}
	
	/// <summary>
	/// Posts the task's own notification name, with the task under the key ChallengeTask in the
	/// payload.
	/// </summary>
	void notify(ChallengeTask ct)
	{
		Hashtable payload = new Hashtable();
		payload.Add("ChallengeTask", ct);
		NotificationCenter.DefaultCenter.PostNotification(this, ct.notif, payload);
	} // end notify()
	
	public void debugMakeComplete(int id)
	{
		debugMakeComplete(getChallenge(id));
	} // end debugMakeComplete(int)
	
	/// <summary>
	/// Sets progress straight to target without calling the task's gainProgress. It notifies only
	/// if progress was below target.
	/// </summary>
	public void debugMakeComplete(ChallengeTask ct)
	{
		if (ct == null)
			return;
		if (ct.progress < ct.target) {
			ct.progress = ct.target;
			notify(ct);
		}
	} // end debugMakeComplete(ct)

	#endregion action management
	
	#region practical methods
	
	// note:  this method is meant to be more all-inclusive (all login BONUSES).
	//        some special calls may also be made for certain cases in addition to this
	public void CollectedLoginBonus()
	{
		gainProgress(ChallengeType.CollectLoginBonus, 1);
	} // end CollectedLoginBonus()

	public void PlayedNewMachine(string machineId)
	{
		gainProgress(ChallengeType.PlayNewMachine, 1);
	}

	public void Spun(string machineId)
	{
		gainProgress(ChallengeType.Spin, 1);
		gainProgressIfExtra(ChallengeType.SpinOnMachine, 1, machineId);
		gainProgressIfNotInExtra(ChallengeType.PlayAnyAmountMachines, 1, machineId);
	}
	
	public void GotBigWin(decimal amt)
	{
		gainProgress(ChallengeType.GetBigWin, 1);
		gainProgressIfAbove(ChallengeType.BigWinAboveAmount, 1, amt);
	}

	public void Bet(decimal amt)
	{
		gainProgressIfAbove(ChallengeType.BetAboveAmount, 1, amt);
	}

	public void Won(decimal amt)
	{
		gainProgressIfAbove(ChallengeType.WinAboveAmount, 1, amt);
		// The record win is a running maximum, so a smaller win leaves RecordWinAmount progress
		// unchanged.
		recordWinAmount = Math.Max(recordWinAmount, amt);
		setProgress(ChallengeType.RecordWinAmount, recordWinAmount);
	}

	public void FreespinsWon(decimal amt)
	{
		gainProgressIfAbove(ChallengeType.WinAboveAmountInFreeSpins, 1, amt);
	}

	public void PlacedInTournament(int place)
	{
		foreach (ChallengeTask ct in taskList)
		{
			// Lower place numbers are better. A task with param 3 counts a 1st, 2nd or 3rd place.
			if (ct.subject == ChallengeType.PlaceInTournament && place <= ct.param && ct.gainProgress(1))
			{
				notify(ct);
			}
		}
	}
	
	public void WonDoubleUp(decimal amt)
	{
		gainProgress(ChallengeType.WinDoubleUp, 1);
	}
	
	public void RespunFreeSpins()
	{
		gainProgress(ChallengeType.RespinFreeSpins, 1);
	}
	
	public void WonJackpot(decimal amt)
	{
		gainProgress(ChallengeType.WinJackpot, 1);
	}
	
	public void SharedToTwitter()
	{
		gainProgress(ChallengeType.ShareToTwitter, 1);
	}
	
	public void CreditBalance(decimal amt)
	{
		gainProgressIfAbove(ChallengeType.HaveAmountCredits, 1, amt);
		recordCreditBalance = Math.Max(recordCreditBalance, amt);
		setProgress(ChallengeType.RecordCreditBalance, recordCreditBalance);
	}
	
	public void LeveledUp(int level)
	{
		gainProgress(ChallengeType.LevelUp, 1);
		setProgress(ChallengeType.RecordPlayerLevel, level);
	}
	
	public void FacebookAction()
	{
		gainProgress(ChallengeType.FacebookTask, 1);
	}

	public void EmailAdded()
	{
		gainProgress(ChallengeType.RecordEmailAdded, 1);
	}
	
	public void VIPLeveledUp(int level)
	{
		setProgress(ChallengeType.RecordVIPLevel, level);
		gainProgress(ChallengeType.GainVIPLevel, 1);
	}

	public void HousePrizeLeveledUp(int level)
	{
		setProgress(ChallengeType.RecordHousePrizeLevel, level);
	}

	public void FreeSpinsEarned(int amt)
	{
		gainProgress(ChallengeType.EarnFreeSpins, amt);
	}
	
	public void VIPPointsEarned(decimal amt)
	{
		gainProgress(ChallengeType.EarnVIPPoints, amt);
	}
	
	/// <summary>
	/// Checks the streak by the time elapsed since loginStreakNext. Example: a streak started
	/// Monday 10:00, so next is Tuesday 10:00. A return on Tuesday at 15:00 gives an age of about
	/// 0.2, so next moves to Wednesday 10:00 and progress rises by one. A return on Thursday at
	/// 12:00 gives an age above 1, so the streak restarts now with progress 1. A return before next
	/// changes nothing. A next value never set is the default DateTime, so the first call restarts
	/// the streak.
	/// </summary>
	public void PlayerReturned()
	{
		double loginAge = DateTimeCheat.UtcNow.Subtract(loginStreakNext).TotalDays;
		if (loginAge > 1)
		{
			loginStreakStart = DateTimeCheat.UtcNow;
			loginStreakNext = loginStreakStart.AddDays(1);
			clearProgress(ChallengeType.ReturnDaysInARow);
			gainProgress(ChallengeType.ReturnDaysInARow, 1);
		}
		else if (loginAge > 0)
		{
			loginStreakNext = loginStreakNext.AddDays(1);
			gainProgress(ChallengeType.ReturnDaysInARow, 1);
		}
		Player p = App.Player;
		// Both spans are rounded to whole days. A retention event fires only when the streak
		// length and the account age equal the same day count, and a PlayerPrefs flag lets each
		// event fire at most once.
		double loginSpan = System.Math.Round(DateTimeCheat.UtcNow.Subtract(loginStreakStart).TotalDays);
		double playerSpan = System.Math.Round(DateTimeCheat.UtcNow.Subtract(p.created_at).TotalDays);

		if (loginSpan == 1 && !PlayerPrefs.HasKey("ret_d1") && playerSpan == 1)
		{
			App.Tracker.track(Events.RETENTION_D1);
			PlayerPrefs.SetInt("ret_d1", 1);
		}
		if (loginSpan == 2 && !PlayerPrefs.HasKey("ret_d2") && playerSpan == 2)
		{
			App.Tracker.track(Events.RETENTION_D2);
			PlayerPrefs.SetInt("ret_d2", 1);
		}
		if (loginSpan == 3 && !PlayerPrefs.HasKey("ret_d3") && playerSpan == 3)
		{
			App.Tracker.track(Events.RETENTION_D3);
			PlayerPrefs.SetInt("ret_d3", 1);
		}
		if (loginSpan == 7 && !PlayerPrefs.HasKey("ret_d7") && playerSpan == 7)
		{
			App.Tracker.track(Events.RETENTION_D7);
			PlayerPrefs.SetInt("ret_d7", 1);
		}
	}

	/// <summary>
	/// Moves the streak window one day earlier, so the next PlayerReturned call acts as if a day
	/// had passed.
	/// </summary>
	public void debugLoginDayAdvance()
	{
		loginStreakStart = loginStreakStart.AddDays(-1);
		loginStreakNext = loginStreakNext.AddDays(-1);
	} // end debugLoginDayAdvance()
	
	public void SilverDailyGoalsCompleted()
	{
		gainProgress(ChallengeType.CompleteSilverDailys, 1);
	} // end SilverDailyGoalsCompleted()

	public void WonMultiplierWheel10x()
	{
		gainProgress(ChallengeType.Win10XMultiplierWheel, 1);
	} // end WonMultiplierWheel10x()

	#endregion practical methods
} // end ChallengeTracker
