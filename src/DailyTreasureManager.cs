using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/*
 * Description: This is a manager in charge of opening the
 * Daily Treasure window. It tells the window when to refresh
 * itself because of a time reset, and if the player has enough
 * chances to actually open it.
 */ 

public class DailyTreasureManager : FrameSkipper {
	public static int HoursUntilReset = 24;	//static so I can just access 1 file only.
	public bool queueTheWindow = true;
	public bool autoShowWindowAfterReset = false;	//toggles whether the daily treasure window can happen all of a sudden in the middle of a game
	
	private static DailyTreasureManager _instance;
	private int numChances;
	private DateTime lastResetTime;
	private int oneFreeCollect;
	//time remaining until a reset
	private TimeSpan remaining;
	private bool hasReset = false;
	private bool dataLoaded = false;

	const string ONE_FREE_KEY = "Free_Treasure_Chest";
	public bool sendClubPoints = false;
	CarouselRecycler carouselRecycler;

	public int hoursTillReset = 24;
	
	private int[] defaultPrizes = new int[] { 250, 250, 250, 250, 500, 1000, 2500, 5000, 10000 };

	private int[] shakespearePrizes = new int[] { 150000, 150000, 150000, 150000, 200000, 200000, 250000, 350000, 1000000 };
	
	//Daily Treasure info index0 = value index1 = opened or not
	public int[][] dailyTreasureOddsPrizes =
		new int[][] { new int[]{0,0}, new int[]{0,0}, new int[]{0,0},
					  new int[]{0,0}, new int[]{0,0}, new int[]{0,0},
		              new int[]{0,0}, new int[]{0,0}, new int[]{0,0}
		};
	
	#region membersADN
	private const int PACKAGES_AMOUNT = 3;

	private bool isAsynching = false;
	private bool hasShown = false;
	private static bool simulateForceShow = false;
	#endregion

	public static DailyTreasureManager Instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(DailyTreasureManager)) as DailyTreasureManager;
				if (_instance == null)
				{
					Debug.LogWarning("DailyTreasureManager is not present in " + Application.loadedLevelName);
				}
			}

			return _instance;
		}
	}


	public static bool GameIsDailyTreasure
	{
		get
		{
			if (SlotsApp.getGame() == GlobalGameNames.GameNames.DAILY_BONUS_GAME)
			{
				return true;
			}
			else if (SlotsApp.getGame() == GlobalGameNames.GameNames.DAILY_TREASURE)
			{
				return true;
			}
			return false;
		}
	}

	public static bool GameHasTreasures
	{
		get
		{
			if (GameIsDailyTreasure)
			{
				return true;
			}

			if (SlotsApp.getGame() == GlobalGameNames.GameNames.SHAKESPEARE_BONUS_GAME)
			{
				return true;
			}
			else if (SlotsApp.getGame() == GlobalGameNames.GameNames.MERMAIDS_BONUS_GAME)
			{
				return true;
			}
			return false;
		}
	}

	public static void HardReset()
	{
		App.Player.Properties.last_treasure = pririto.storage.JsonDictionary.UnixTimeZero;
		if (null != Instance)
		{
			Instance.Reset();
			Instance.hasShown = false;
			Instance.LoadDataAndTryToShow();
		}
	}

	public string TimerMessage
	{
		get
		{
			return remaining.Hours.ToString() + ":" + remaining.Minutes.ToString("00") + ":" + remaining.Seconds.ToString("00");
		}
	}
	
	public static int NumChancesStatic
	{
		get
		{
			return App.Player.Properties.treasure_chances + PlayerPrefs.GetInt(ONE_FREE_KEY, 1);
		}
	}

	public int NumChances
	{
		get
		{
			return numChances + oneFreeCollect;
		}
	}
	
	private bool initialized = false;
	
    public bool ResetToggle
    {
        get;
        set;
    }

	public int ChestRemainingCount
	{
		get
		{
			int closedCount = 0;
			for(int i=0; i<dailyTreasureOddsPrizes.Length; i++)
			{
				if(dailyTreasureOddsPrizes[i][1] == 0)
				{
					closedCount++;
				}
			}
			return closedCount;
		}
	}

	public static TimeSpan GetTimeUntilNextTreasure()
	{
		return App.Player.Properties.last_treasure.AddHours(HoursUntilReset) - DateTimeCheat.UtcNow;
	}

	// Use this for initialization
	private void Awake () 
	{
		HoursUntilReset = hoursTillReset;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

	#region public_methodsADN
	public static void SimulateStart(bool forceShow = false)
	{
		if (Instance == null)
		{
			Debug.LogWarning("CS:::null");
			return;
		}

		simulateForceShow = forceShow;
		Instance.TryAsync();
	}
	#endregion

	#region private_methodsADN
	private void OnDataReady()
	{
		TryAsync();
	}

	private void TryAsync()
	{
		if (isAsynching)
		{
			return;
		}

		AsyncExecution.Instance.Async(LoadDataAndTryToShow, 2.25f);
		isAsynching = true;
	}

	private void LoadDataAndTryToShow()
	{
		dataLoaded = true;
		LoadData() ;

		
		remaining = lastResetTime.AddHours(hoursTillReset) - DateTimeCheat.UtcNow;

		string curLevel = Application.loadedLevelName;

		// Made sure that we're not showing this in the middle of a game
		// The outside menu shouldn't count
		if (NumChances >= 1 
				&& curLevel.Contains("Menu") 
				&& !hasShown 
				&& Instance.ChestRemainingCount > 0 
			|| simulateForceShow)
		{
			QueueShowWindow ();
			hasShown = true;
			simulateForceShow = false;
		}

		isAsynching = false;
	}
	#endregion

	//check the time constantly
	protected override void UpdateLogic () {
        #region optimization
        if (dataLoaded)
        {
            remaining = lastResetTime.AddHours(hoursTillReset) - DateTimeCheat.UtcNow;
            //if the reset time has passed, reset the daily treasure, and update the player data
            if ((DateTimeCheat.UtcNow - lastResetTime).TotalHours >= hoursTillReset)
            {
                Reset();
            }
        }
		#endregion
		
		if (Input.GetKeyDown(KeyCode.Alpha0) && Application.isEditor)
		{
			Reset();
		}
	}
		
	private void Reset()
	{
		lastResetTime = DateTimeCheat.UtcNow;
		
	    for (int i = 0; i < dailyTreasureOddsPrizes.Length; i++)
		{
			dailyTreasureOddsPrizes[i][1] = 0;
		}
		oneFreeCollect = 1;
		SaveInfoToPlayerData();
		SendTimeReset();
		hasReset = true;
		
		if(autoShowWindowAfterReset == true)
		{
			Instance.QueueShowWindow();
		}

		sendClubPoints = true;
		
        //reschedule push notifications
		DoPushNotifications();
	}
	
	//have all daily treasure windows refresh themselves
	private void SendTimeReset()
	{
        ResetToggle = true;
		NotificationCenter.DefaultCenter.PostNotification(this, "DailyTreasureTimeReset");
	}
	
	//have all daily treasure windows refresh themselves
	private void SendUpdateChanceUI()
	{
        NotificationCenter.DefaultCenter.PostNotification(this, "DailyTreasureUpdateChanceUI");
	}


	#region chancesADN	
	public string[] ChancePackPrices
	{
		get
		{
			InitChancePacks();
			return chancePackPrices;
		}
	}
	
	public int[] ChancePackAmount
	{
		get
		{
			InitChancePacks();
			return chancePackAmount;
		}
	}	

	private string[] chancePackPrices;
	private int[] chancePackAmount;

	private void InitChancePacks()
	{
        if (chancePackAmount != null && chancePackPrices != null )
        {
            return;
        }
	    chancePackAmount = new int[PACKAGES_AMOUNT];
	    chancePackPrices = new string[PACKAGES_AMOUNT];

	    List<Dictionary<string, object>> specialPackages = PackagesManager.GetSpecialPackages();
		for (int index = 0; index < specialPackages.Count; index++)
		{
			Dictionary<string, object> specialPackage = specialPackages[index];
			if (specialPackage["id"].ToString() == "_chest1")
			{
				chancePackPrices[0] = specialPackage["sale_price"].ToString();
				chancePackAmount[0] = (int) specialPackage["quantity"];
			}
			
			if (specialPackage["id"].ToString() == "_chest2")
			{
				chancePackPrices[1] = specialPackage["sale_price"].ToString();
				chancePackAmount[1] = (int) specialPackage["quantity"];
			}
			
			if (specialPackage["id"].ToString() == "_chest3")
			{
				chancePackPrices[2] = specialPackage["sale_price"].ToString();
				chancePackAmount[2] = (int) specialPackage["quantity"];
			}

		}
	}

	private string FindPurchasePack(string substr)
	{
		foreach (string pack in App.StoreConfig.PurchasePackages)
		{
			if (pack.Contains(substr))
			{
				return pack;
			}
		}

		return null;
	}

	void Purchase(string packId)
	{
		PurchaseProxy.Purchase(packId);
	}
	
	public void BuyItemOne() {
		Purchase(FindPurchasePack("chest1"));
	}
	public void BuyItemTwo() {
		Purchase(FindPurchasePack("chest2"));
	}
	public void BuyItemThree() {
		Purchase(FindPurchasePack("chest3"));
	}

	public void PurchasedChance(int index) {
		AddChances(ChancePackAmount[index-1]);
	}
	
	public void AddChances(int num) {
		if (initialized == false)
		{
			LoadData();
		}
		numChances += num;
		SaveInfoToPlayerData();
		SendUpdateChanceUI();
    }

    public int NumClosedChests()
    {
        int closed = 0;
        for (int i = 0; i < dailyTreasureOddsPrizes.Length; i++)
        {
            if (dailyTreasureOddsPrizes[i][1] <= 0)
            {
                closed++;
            }
        }
        return closed;
    }
    #endregion
	
	public void ConsumeChest(int index) {
		if (oneFreeCollect > 0) 
		{
			oneFreeCollect = 0;
		}
		else 
		{
			numChances--;
		}
		dailyTreasureOddsPrizes[index][1] = 1;
		SendUpdateChanceUI();
	}
	
	public int[] GetTreasurePrizes()
	{
		if (SlotsApp.getGame() == GlobalGameNames.GameNames.SHAKESPEARE_BONUS_GAME)
		{
			return shakespearePrizes;
		}
		return defaultPrizes;
	}

	public int GetHighestPrize()
	{
		if (SlotsApp.getGame() == GlobalGameNames.GameNames.SHAKESPEARE_BONUS_GAME)
		{
			return shakespearePrizes[shakespearePrizes.Length - 1];
		}
		return defaultPrizes[defaultPrizes.Length - 1];
	}
	
	public void LoadData()
	{
        oneFreeCollect = PlayerPrefs.GetInt(ONE_FREE_KEY, 1);

		lastResetTime = App.Player.Properties.last_treasure;
		numChances = App.Player.Properties.treasure_chances;

		IList chestValues = App.Player.Properties.chest_values as IList;
		IList chestStates = App.Player.Properties.chest_states as IList;

		if (chestValues.Count == 0 || (int)chestValues[0] <= 0 )
		{
			int[] prizes = GetTreasurePrizes();
			for (int i = 0; i < dailyTreasureOddsPrizes.Length; i++)
			{
				dailyTreasureOddsPrizes[i][0] = prizes[i];
				dailyTreasureOddsPrizes[i][1] = 0;
			}
		}
		else
		{
			for (int i = 0; i < dailyTreasureOddsPrizes.Length; i++)
			{
				dailyTreasureOddsPrizes[i][0] = (int) chestValues[i];
				dailyTreasureOddsPrizes[i][1] = (int) chestStates[i];
			}
		}
		initialized = true;
	}
	
	public void SaveInfoToPlayerData() {
		PlayerPrefs.SetInt(ONE_FREE_KEY, this.oneFreeCollect);

		// save to playerinfo
		List<int> values = new List<int>();
		List<int> states = new List<int>();
		
		for (int i = 0; i < dailyTreasureOddsPrizes.Length; i++)
		{
			values.Add(dailyTreasureOddsPrizes[i][0]);
			states.Add(dailyTreasureOddsPrizes[i][1]);
		}
		
		App.Player.Properties.SaveTreasures(lastResetTime, 
											numChances, 
											values.ToArray(), 
											states.ToArray());

		App.Player.SaveState();
	}
	
	public void QueueShowWindow()
	{
		hasReset = false;
		if(queueTheWindow)
        {
            ConnectionlessPopupManager.EnableWindow<DailyTreasureWindow>(111, true); // max priority (set to 111 because we want to see this first
        }
        else
        {
            DailyTreasureWindow win = ConnectionlessPopupManager.GetWindow<DailyTreasureWindow>();
            NGUITools.SetActive(win.gameObject, true);
        }

		if (null != MoreGamesBonusManager.Instance && MoreGamesBonusManager.CanCollect)
		{
			MoreGamesBonusManager.Instance.ShowNetworkBonus();
		}
	}
	
	private void DoPushNotifications()
	{
        try
        {
            pririto.plugins.LocalNotificationsPlugin.KillNotification(pririto.plugins.NotificationType.BONUS_CREDITS);
            pririto.plugins.LocalNotificationsPlugin.PostNotification(pririto.plugins.NotificationType.BONUS_CREDITS, DateTime.UtcNow.AddSeconds(Economy.getPeriodicIntervalSeconds() + 5), null, null);
            int orgSeconds = 86400; // 24 * 60 * 60;
            pririto.plugins.LocalNotificationsPlugin.PostNotification(pririto.plugins.NotificationType.BONUS_CREDITS, DateTime.UtcNow.AddSeconds(orgSeconds + 5), null, null);
        }
        catch(Exception ex)
        {
            Debug.LogError("Exception while collecting credits: " + ex.Message + ", " + ex.StackTrace);
        }
	}
}
