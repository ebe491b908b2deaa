/*
 * Configures the slots app on top of App: which components to create and with what arguments, how
 * server data updates spread out, and the startup sequence. startApp localizes and checks required
 * singletons. It schedules a delayed OnDataReady post and, on the first call only, creates the
 * static data handler that Data exposes to binders such as BSlotsDataBind. Server updates post
 * OnDataReady and OnServerSync, then update the components, taking the initial path only once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Com.Scheduler;

public class SlotsApp : App
{
 	public enum BuildEnvironment
    {
        Staging     = 0,
		Production 	= 1
	};

	public const string PURCHASE_DOUBLER = "Purchase_Doubler";
	public const string NATIVE_CALLBACKS = "NativeCallbacks";
    public const string SPECIALS = "specials";
    public const string SCRAPBOOKS = "scrapbooks";
	
	public static GlobalGameNames.GameNames game;
	public static UmbrellaGames.GameNames umbrellaGame;
	/// <summary>
	/// Null until the first startApp call; Data returns it as is.
	/// </summary>
	private static pririto.bslots.BSlotsDataHandler bslotsDataHandler;

	public SlotsApp() : base()
	{
		
	}
	
	public static pririto.bslots.BSlotsDataHandler Data
	{
		get
		{
			return bslotsDataHandler;
		}
	}

	public static string GamePathName 
    {
        get
        {
            return GetGamePathName();
        }
    }

    public override bool LogServer
    {
        get { return true; }
    }

    public static AppConfigs getConfig()
    {
        return App.Configuration;
    }

	public override List<System.Type> GameComponents
	{
	    get
	    {
            // A new list of the eleven component types is built on each access.
            return new List<System.Type>
            {
                typeof (PurchasesComponent),
                typeof (LocalNotificationsComponent),
                typeof (AdsComponent),
                typeof (DeeplinkComponent),
                typeof (SlotsTrackingComponent),
                typeof (UpdatePromptComponent),
                typeof(FacebookComponent),
                typeof(SlotsNativeLeaderboardsComponent),
                typeof(GooglePlayServicesComponent),
                typeof(ViralComponent),
                typeof(SlotsDailyGoalsComponent),
            };
	    }
	}
	
	public override object[] GameComponentArguments
	{
		get
		{
            return new object[] 
            {
                App.Configuration.appConfig.gameName,
                NATIVE_CALLBACKS
            };
        }
	}

    public override Dictionary<string, System.Type> DataPaths
    {
        get
        {
            return new Dictionary<string, System.Type>();
        }
    }

    /// <summary>
    /// The first server update runs the initial component pass and sets the flag. Every later
    /// update runs the regular component update.
    /// </summary>
    public override void OnServerUpdatedData()
	{
		UpdateData();
		if (App.initialServerCallDone)
		{
			UpdateComponents();
		}
		else
		{
			App.initialServerCallDone = true;
			App.InitialUpdateComponents();
		}
	}

	private static void UpdateData()
	{
		try
		{
			NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");
            NotificationCenter.DefaultCenter.PostNotification(null, "OnServerSync");
		}
		catch (Exception e)
		{
			// A failure while posting is logged with its stack trace only, so the component update
			// that follows still runs.
			D.LogClientError("UpdateData :: " + e.StackTrace);
		}
	}
	
	public override void startApp()
	{
		GlobalGameNames.currentGame = game;
		onI18n();

        if (Monolith.Instance == null)
        {
            D.LogClientError("Error with monolith");
        }

        if (BackButtonController.Instance == null)
        {
            D.LogClientError("Did not find or create the BackButtonController");
        }
		
		// Started on every call, before the appStarted check, so each startApp schedules another
		// delayed post.
		StartCoroutine(DeferredDataReady());

		if (App.appStarted)
		{
			return;
		}

		// Set before the handler is built, so later startApp calls leave the existing handler and
		// its loaded data in place.
		App.appStarted = true;

		bslotsDataHandler = new pririto.bslots.BSlotsDataHandler(App.Storage);
		
	}

    private IEnumerator DeferredDataReady()
    {
        int i = 0;
        // Counts frames, not time, so the length of the delay varies with the frame rate.
        while (i < 80) //wait 80 frames to make sure we are loaded.
        {
            yield return new WaitForEndOfFrame();
            i++;
        }

        // Posted after the wait, by which point the handler built later in startApp exists for the
        // observers to read.
        NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");

        sendTimer();
    }

	public override void initCustomBackend()
	{
		base.initCustomBackend();
	}
	
	public void onI18n()
	{
		SetLangugeFromOS setLang = FindObjectOfType(typeof(SetLangugeFromOS)) as SetLangugeFromOS;
		if (setLang == null)
		{
			Debug.Log("Did not find SetLanguageFromOS, not localizing");
			return;
		}
		setLang.SetupLanguage();
	}

	private static string GetGamePathName()
	{
		return App.Configuration.appConfig.gamePathName;
	}
		
	public static GlobalGameNames.GameNames GetGameEnum(string game)
    {
        // Matches names case-sensitively over all enum values. "POKER_SLOTS" returns POKER_SLOTS,
        // while "poker_slots" or an unknown name returns ERROR.
        Array games = System.Enum.GetValues(typeof(GlobalGameNames.GameNames));
        foreach (GlobalGameNames.GameNames name in games)
        {
            if (name.ToString() == game)
            {
                return name;
            }
        }
        return GlobalGameNames.GameNames.ERROR;
    }
}
