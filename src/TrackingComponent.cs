/*
 * Sets up the game's analytics at startup and keeps session and login reporting running for the
 * life of the app. initializeOnMainThread creates five tracker plugins, gives each the event names
 * it should accept, and registers them with App.Tracker. It then reports launch, session start and
 * login, sets device details as properties, and starts Helpshift. Pause and resume alternate
 * between an End Session report from TrackSession and a new Start Session from TrackLogin, and
 * both share the static start time, the intent and the DoubleUp counters. Server updates flush the
 * tracker, and the first update also records a sign-up and level for new players.
 */
using System;
using System.Collections.Generic;
using pririto.core;
using pririto.plugins;
using System.Text.RegularExpressions;
using UnityEngine;


/// <summary>
/// Subclasses customise it through virtual hooks: EconomyVersion, assignDebugIds,
/// initializeSpecificEvents, postTrackerLogic and getPlayerVirtualCurrencies.
/// </summary>
public class TrackingComponent : AppComponent
{
	//Tracker Plugins 
	protected CurrencyTracker currencyTracker;
	protected AmplitudePlugin amplitude;
	protected AppLovinWrapper applovin;
	protected AdjustTracking adjustTracking;
	protected FacebookTracker facebookTracker;

	/// <summary>
	/// Kept from the constructor because the AppLovin wrapper is built later, in
	/// initializeTrackers.
	/// </summary>
	private string _gameObjectName;
	
	protected virtual int GamesToShowAds { get { return 10;} }

	//The date when the app started
	private static DateTime started = DateTime.UtcNow;
	//The Current Intent that the player has
	private static AppPauseIntent	currentIntent = AppPauseIntent.None;
	public enum AppPauseIntent { None = 0,		HelpShift = 1, Transaction = 2, Ads = 3, Facebook = 4, SmsInviter = 5, Ratings = 6,    }
	/// <summary>
	/// TrackLogin sends its ToString name as login_trigger, e.g. "Push_Notification".
	/// </summary>
	public enum AppLaunchTriggers { Organic = 1, Push_Notification = 2, Deeplink = 3, MoreGames = 4, GameOfTheWeek = 5 }

	public TrackingComponent(string gameName, string gameObjectName) : base (gameName, gameObjectName)
	{
		_gameObjectName = gameObjectName;
		componentName = "TrackingComponent";
	}

	public AdjustTracking 	Adjust	 		{ get { return adjustTracking;   }	}
    public AmplitudePlugin 	Amplitude		{ get { return amplitude; 		 }	}
    public AppLovinWrapper 	AppLovin		{ get { return applovin;		 }	}

	/// <summary>
	/// Returns true, and this class does its setup in initializeOnMainThread.
	/// </summary>
	public override bool RunInMainThread 
	{ 
		get { return true; } 
	}

	/// <summary>
	/// Defaults to the client version, which initializeTrackers passes to currencyTracker.
	/// </summary>
	protected virtual string EconomyVersion 
	{ 
		get {return DeviceIdPlugin.GetClientVersion();}
	}

	/// <summary>
	/// Builds a new list on every read, and assignDebugIds passes it to AllowedDevices.Init.
	/// </summary>
	protected List<string> DebugIds { get { return new List<string>() { "ip-F8B2ED63-F623-49DF-B431-D30B13E4CB9E", "ip-C0DD8C09-1A5F-4B69-A52E-4DC6D4996931", "ip-630C6EEB-12E7-4313-B323-8D5665BD64E0", "ip-89885AC8-A7B8-4ED6-9997-FED09A7126BA", "ip-145A1BE6-36F4-4C65-A65D-ABEB77F00F20", "ip-45E4680D-2F71-46FC-A7D9-30B36760ADA5"}; } }

	protected virtual void postTrackerLogic () { }
	
	protected virtual bool GameSpecificAdLogic() { return true; }
	
	protected virtual void assignDebugIds()
	{
		AllowedDevices.Init(DebugIds);
	}

	/// <summary>
	/// The steps run in a fixed order. The event methods use the plugin fields, so
	/// initializeTrackers must run before them. The plugins reach App.Tracker only after their
	/// event lists are filled. Launch, session and login events are tracked after addTrackers, so
	/// every registered plugin is in place when they are sent.
	/// </summary>
	public override void initializeOnMainThread()
	{
		assignDebugIds();

		if (Application.platform == RuntimePlatform.Android)
		{
			// Attaches the current thread to the Java VM on Android before any plugin is created.
			AndroidJNI.AttachCurrentThread();
		}

		initializeTrackers();
		initializeGeneralEvents();
		initializeSpecificEvents();
		addTrackers();

		postTrackerLogic();

		//FTUX Analytics
		App.Tracker.identify(DeviceIdPlugin.GetDeviceId());
		App.Tracker.track(Events.APP_LAUNCHED, new Dictionary<string, object>() { { "Count", "1" } }, false);

		// TrackSession(false) sets the start time, and TrackLogin then reports it as Time Started
		// before resetting it.
		TrackSession(false);
		TrackLogin();
		
		string isUserOnPaidApp = "Free";
		// Each device detail below is passed under one key to both superProperty and
		// peopleProperty. Numeric values are turned into strings first.
		App.Tracker.superProperty(Events.APPLICATION_VERSION, isUserOnPaidApp);
		App.Tracker.peopleProperty(Events.APPLICATION_VERSION, isUserOnPaidApp);

		App.Tracker.superProperty(Events.BUCKET, App.Player.playerBucket);
		App.Tracker.peopleProperty(Events.BUCKET, App.Player.playerBucket);

		App.Tracker.superProperty(Events.PROCESSOR_TYPE, SystemInfo.processorType);
		App.Tracker.peopleProperty(Events.PROCESSOR_TYPE, SystemInfo.processorType);

		App.Tracker.superProperty(Events.PROCESSOR_COUNT, SystemInfo.processorCount.ToString()); 
		App.Tracker.peopleProperty(Events.PROCESSOR_COUNT, SystemInfo.processorCount.ToString());

		App.Tracker.superProperty(Events.SYSTEM_MEMORY_SIZE, SystemInfo.systemMemorySize.ToString()); 
		App.Tracker.peopleProperty(Events.SYSTEM_MEMORY_SIZE, SystemInfo.systemMemorySize.ToString());

		App.Tracker.superProperty(Events.GRAPHICS_MEMORY_SIZE, SystemInfo.graphicsMemorySize.ToString()); 
		App.Tracker.peopleProperty(Events.GRAPHICS_MEMORY_SIZE, SystemInfo.graphicsMemorySize.ToString());

		App.Tracker.superProperty(Events.GRAPHICS_DEVICE_NAME, SystemInfo.graphicsDeviceName); 
		App.Tracker.peopleProperty(Events.GRAPHICS_DEVICE_NAME, SystemInfo.graphicsDeviceName);

		App.Tracker.superProperty(Events.GRAPHICS_DEVICE_VENDOR, SystemInfo.graphicsDeviceVendor); 
		App.Tracker.peopleProperty(Events.GRAPHICS_DEVICE_VENDOR, SystemInfo.graphicsDeviceVendor);
		
		string apiKey = App.Configuration.appConfig.Key ("helpshiftApiKey");
		string domain = App.Configuration.appConfig.Key ("helpshiftDomainName");
		string appID  = App.Configuration.appConfig.Key ("helpshiftAppId");
		// getPlayerVirtualCurrencies is passed as a callback, so Helpshift gets whatever text a
		// subclass's override returns.
		HelpshiftPlugin.Instance.Init(GAME_OBJECT_NAME, apiKey, domain, appID, getPlayerVirtualCurrencies);
	}

	/// <summary>
	/// Override point for the currency text given to Helpshift; the base version returns an empty
	/// string.
	/// </summary>
	public virtual string getPlayerVirtualCurrencies()
	{
		return string.Empty;
	}

	//CREATE THE PLUGINS
	private void initializeTrackers ()
	{
		currencyTracker = new CurrencyTracker();
		applovin 		= new AppLovinWrapper(_gameObjectName);
		// Amplitude gets the same device id that App.Tracker.identify receives at startup.
		amplitude 		= new AmplitudePlugin( App.Configuration.appConfig.amplitudeApiKey, DeviceIdPlugin.GetDeviceId() );
		adjustTracking 	= new AdjustTracking ( App.Configuration.appConfig.Key ("adjustAppToken") );
		facebookTracker = new FacebookTracker();

		// Runs right after the plugin is created, so the version is set before any event is
		// registered or tracked.
		currencyTracker.initEconomyVersion(EconomyVersion);
	}

	//ADD THE PLUGINS TO THE TRACKING LIBRARY
	private void addTrackers ()
	{
		App.Tracker.addTracker(currencyTracker);
		App.Tracker.addTracker(amplitude);
		App.Tracker.addTracker(applovin);
		App.Tracker.addTracker(adjustTracking);
		App.Tracker.addTracker(facebookTracker);
	}
	
	/// <summary>
	/// Registers, for each plugin, the event names it accepts. On currencyTracker the second string
	/// is a parameter key, e.g. "Count", which matches the key TrackLogin puts in its Notification
	/// Opened event.
	/// </summary>
	private void initializeGeneralEvents()
	{
		currencyTracker.AddEvent(Events.PLAY_PORTRAIT, "Amount");
		currencyTracker.AddEvent(Events.PLAY_LANDSCAPE, "Amount");

		// Each Regex is the event name followed by " *" (zero or more spaces) with no anchors, so
		// any event name that contains that text matches, not only the exact name.
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.LOCATION_PURCHASE_COUNT)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.LOCATION_PURCHASE_CASH_SPENT)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.BOGO)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.BONUS)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.DISCOUNT)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.FIRST_TIME_BUYER)), "Amount");
		currencyTracker.AddEvent(Events.LEVELUP_CREDITS, "Amount");
		currencyTracker.AddEvent(Events.PERIODIC_CREDITS, "Amount");
		currencyTracker.AddEvent(Events.PURCHASE_CREDITS, "Quantity");

		currencyTracker.AddEvent(Events.MEGABONUS_CREDITS, "Amount");
		currencyTracker.AddEvent(Events.ALT_PAY_CREDITS, "Amount");

		//SMS INVITER
		currencyTracker.AddEvent(ContactsPlugin.INVITER_OPENED_EVENT, "Count");
		currencyTracker.AddEvent(ContactsPlugin.INVITER_SMS_SENT_EVENT, "Count");
		currencyTracker.AddEvent(ContactsPlugin.INVITER_EMAIL_SENT_EVENT, "Count");
		currencyTracker.AddEvent(ContactsPlugin.INVITER_RECEIVE_REWARD_EVENT, "Amount");

		//LEADERBOARDS currency wins
		currencyTracker.AddEvent(Events.HOURLY_LEADERBOARD_REWARD, "Amount");
		currencyTracker.AddEvent(Events.DAILY_LEADERBOARD_REWARD, "Amount");
		currencyTracker.AddEvent(Events.WEEKLY_LEADERBOARD_REWARD, "Amount");
		currencyTracker.AddEvent(Events.TOURNAMENT_SPEND, "Amount");
		currencyTracker.AddEvent(Events.TOURNAMENT_WIN, "Amount");

		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.TOURNAMENT_SPEND)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.TOURNAMENT_WIN)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.SPIN_SPEND)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.SPIN_WIN)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.FREE_SPIN_WIN)), "Amount");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", Events.MINIGAME_WIN)), "Amount");

		// Matches the names TrackLogin builds, e.g. "Notification Opened " followed by the
		// notification type, whatever that type is.
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", "Notification Opened ")), "Count");
		currencyTracker.AddEvent(new Regex(string.Format("{0} *", "Promo Opened ")), "Count");


		////////////////////////////////////////ADJUST///////////////////////////////////////////

		adjustTracking.AddEvent(Events.PURCHASE_INTENT);
		adjustTracking.AddEvent(Events.BUY_BUTTON);
		adjustTracking.AddEvent(Events.REPEAT_PURCHASER);
		adjustTracking.AddEvent(Events.PURCHASE_199);
		adjustTracking.AddEvent(Events.PURCHASE_299);
		adjustTracking.AddEvent(Events.PURCHASE_499);
		adjustTracking.AddEvent(Events.PURCHASE_599);
		adjustTracking.AddEvent(Events.PURCHASE_999);
		adjustTracking.AddEvent(Events.PURCHASE_1499);
		adjustTracking.AddEvent(Events.PURCHASE_1999);
		adjustTracking.AddEvent(Events.PURCHASE_2499);
		adjustTracking.AddEvent(Events.PURCHASE_2999);
		adjustTracking.AddEvent(Events.PURCHASE_3499);
		adjustTracking.AddEvent(Events.PURCHASE_4999);
		adjustTracking.AddEvent(Events.PURCHASE_6999);
		adjustTracking.AddEvent(Events.PURCHASE_9999);
		adjustTracking.AddEvent(Events.PURCHASE_14999);
		adjustTracking.AddEvent(Events.PURCHASE_19999);
		adjustTracking.AddEvent(Events.TOTAL_PURCHASE_THRESHOLD_50);
		adjustTracking.AddEvent(Events.TOTAL_PURCHASE_THRESHOLD_100);
		adjustTracking.AddEvent(Events.TOTAL_PURCHASE_THRESHOLD_500);
		adjustTracking.AddEvent(Events.TOTAL_PURCHASE_THRESHOLD_1000);
		adjustTracking.AddEvent(Events.RETENTION_D1);
		adjustTracking.AddEvent(Events.RETENTION_D2);
		adjustTracking.AddEvent(Events.RETENTION_D3);
		adjustTracking.AddEvent(Events.RETENTION_D7);
		// Runs after all Adjust events are added, so LinkTokens is given the tracker once its
		// event list is complete.
		App.Configuration.adjustConfig.LinkTokens(adjustTracking);

        ////////////////////////////////////////APPLOVIN///////////////////////////////////////////

        applovin.AddEvent(Events.LOGIN);

        applovin.AddEvent(Events.LEVEL_UP);
        applovin.AddEvent("Spin Complete");

        applovin.AddEvent(Events.TRANSACTION);

		////////////////////////////////////////AMPLITUDE///////////////////////////////////////////

		amplitude.AddEvent(Events.LOGIN);
		amplitude.AddEvent(Events.PURCHASE_SUCCESSFUL_FTUX);
		amplitude.AddEvent(Events.COUPONS_RECEIVE_COUPONS);
		amplitude.AddEvent(Events.LEVEL_GIFT);
		amplitude.AddEvent("Start Session");
		amplitude.AddEvent("End Session");
		amplitude.AddEvent(Events.TRANSACTION);

		amplitude.AddEvent("Free Credits");
		amplitude.AddEvent("Spin Complete");
		amplitude.AddEvent(Events.OUT_OF_CREDITS);
		amplitude.AddEvent(Events.LEVEL_UP);
		amplitude.AddEvent("Big Win Star");
		amplitude.AddEvent(Events.MAX_BET);
		amplitude.AddEvent("Tournament Ended");
		amplitude.AddEvent(Events.MAX_BET_HIT);
		amplitude.AddEvent(Events.CLUB_ROLLOVER);
		amplitude.AddEvent(Events.PROFILE_WALLPOST);
		amplitude.AddEvent(Events.PROFILE_DONATION);
		amplitude.AddEvent(Events.FAST_FORTUNE_OPP);
		amplitude.AddEvent(Events.FAST_FORTUNE_START);
		amplitude.AddEvent(Events.FAST_FORTUNE_END);
		amplitude.AddEvent(Events.DOUBLE_UP_RESULT);
		amplitude.AddEvent("DailyGoalsTurnover");
		amplitude.AddEvent("Tournament Jackpot");

		amplitude.AddEvent("Slot Game Session Complete");
		amplitude.AddEvent("Average Club Rank");
		amplitude.AddEvent("Average MVP Rank");
		amplitude.AddEvent("Vip Points Collected");

        /////////////FACEBOOK///////////////////

		facebookTracker.AddEvent(Events.LOGIN);
		facebookTracker.AddEvent(Events.PURCHASE_SUCCESSFUL_FTUX);
		facebookTracker.AddEvent(Events.COUPONS_RECEIVE_COUPONS);
		facebookTracker.AddEvent(Events.LEVEL_GIFT);
		facebookTracker.AddEvent(Events.CURRENT_LEVEL, "Level");
		// The "FB" prefix makes this a different name from the Events.APP_LAUNCHED tracked at
		// startup.
		facebookTracker.AddEvent("FB" + Events.APP_LAUNCHED);
		facebookTracker.AddEvent(Events.PURCHASE_INTENT);
		facebookTracker.AddEvent(Events.BUY_BUTTON);
		facebookTracker.AddEvent(Events.GAME_INITIATED_FTUX);
		facebookTracker.AddEvent(Events.TRANSACTION);

		facebookTracker.AddEvent("Free Credits");
		facebookTracker.AddEvent("Spin Complete");
		facebookTracker.AddEvent(Events.OUT_OF_CREDITS);
		facebookTracker.AddEvent(Events.LEVEL_UP);
		facebookTracker.AddEvent("Big Win Star");
	}
	protected virtual void initializeSpecificEvents(){}

	/// <summary>
	/// AdsWrapper.Update runs for every player. For a returning player the tracker cache is cleared
	/// and nothing else happens. A new player gets one SIGNUP event plus their level as a property,
	/// followed by an immediate flush.
	/// </summary>
	public override void onInitialServerUpdate ()
	{
		AdsWrapper.Update();

		if(!App.Player.isNew)
		{
			App.Tracker.clearCache();
			return;
		}

		App.Tracker.track(Events.SIGNUP, new Dictionary<string, object>() { { "Count", "1" } }, false);
		//Store The Current level for future use
		App.Tracker.superProperty(Events.CURRENT_LEVEL, App.Player.level.ToString());
		App.Tracker.peopleProperty(Events.CURRENT_LEVEL, App.Player.level.ToString());
		App.Tracker.flush();
	}

	/// <summary>
	/// Every later server update only flushes the tracker.
	/// </summary>
	public override void onServerUpdate()
	{
		App.Tracker.flush();
	}

	//CLASS to track the App PAUSE
	public override void onApplicationPause(bool pauseStatus)
	{
		// On resume (false) this reports a new login and flushes. On pause (true) it ends the
		// session with the Minimize App flag, because forceShutdown stays false here.
		base.onApplicationPause(pauseStatus);

	    //The app just loaded again we are going to re -TrackLogin
	    if(!pauseStatus)
	    {
	        TrackLogin(true);
			App.Tracker.flush();
	    }
		//The app is being put in the background but it was not closed
		if(pauseStatus)
		{
			TrackSession (pauseStatus);
		}
	}

	/// <summary>
	/// A start sends nothing and only resets the start time. An end sends End Session with the
	/// duration since that start, the current intent and the DoubleUp counts, then clears the
	/// intent.
	/// </summary>
	public static void TrackSession (bool sessionEnded, bool forceShutdown = false)
	{		
		string name = sessionEnded ? "End Session" : "Start Session";
		Dictionary<string, object> param = new Dictionary<string, object> ();
		if (name == "End Session")
		{
			if (forceShutdown)
			{
				// Exactly one of the two flags is added: forceShutdown picks "Quit Button" over
				// "Minimize App".
				param.Add ("Quit Button", true);
			} else {
				param.Add ("Minimize App", true);
			}
			// Gives whole seconds with grouping, e.g. 3725.6 s becomes "3,726" under a culture
			// that groups with commas.
			param.Add ("Session Duration", (DateTime.UtcNow - started).TotalSeconds.ToString ("##,##0"));
			param.Add ("Intent", currentIntent.ToString());
			param.Add ("DoubleUp Shown", DoubleUpManager.timesOfferedDoubleUp);
			param.Add ("DoubleUp Opted In", DoubleUpManager.timesOptedForDoubleUp);
			App.Tracker.track(name, param, false);
			// Cleared after sending, so a later End Session repeats this intent only if it is set
			// again.
			currentIntent = AppPauseIntent.None;
		}else
		{
			started = DateTime.UtcNow;
		}
	}

	//CHECK TO SEE IF APP WAS OPENED THROUGH AD
	protected void TrackLogin(bool fromPause = false)
	{
		// Sends a Start Session event describing how the app was opened. It then resets the start
		// time and the DoubleUp counters, so the next End Session covers only this session.
		Dictionary<string, object> param = new Dictionary<string, object>();

		param.Add("local_time", DateTime.Now.ToString());
		AppLaunchTriggers trigger = ChooseTrigger();
		param.Add("login_trigger", trigger.ToString());
		param.Add("login_trigger_value", ChooseTriggerValue(trigger));
		// Recorded before started is reset further down, so on a resume this is when the previous
		// session began.
		param.Add("Time Started", started.ToString());

		var referal = ChooseReferal();
		param.Add("login_referal", referal);
		App.Tracker.track("Start Session", param, false);

		//RE-EMBED AD Tracking logic
		if (trigger == AppLaunchTriggers.Push_Notification)
		{
			// The notification type or promo becomes part of the event name, which is why
			// currencyTracker registers these events by pattern.
			App.Tracker.track("Notification Opened " + ChooseTriggerValue(trigger), new Dictionary<string, object> { { "Count", 1 } }, false);
		}
		if (trigger == AppLaunchTriggers.Deeplink)
		{
			App.Tracker.track("Promo Opened " + DeeplinkComponent.Promo, new Dictionary<string, object> { { "Count", 1 } }, false);
		}

        // Flush runs only after every DeeplinkComponent value this event needs has been read.
        DeeplinkComponent.Flush();

        started = DateTime.UtcNow;

	    // Zeroed here so the next End Session reports only the offers made since this login.
	    DoubleUpManager.timesOfferedDoubleUp = 0;
	    DoubleUpManager.timesOptedForDoubleUp = 0;
	}	

	/// <summary>
	/// Checks in priority order: a notification type beats a deeplink reward or scene, which beats
	/// a more-games referral. A referral containing both "networkbonus" and "gameoftheweek" counts
	/// as MoreGames. Any other referral, or an empty one, falls through to Organic.
	/// </summary>
	protected AppLaunchTriggers ChooseTrigger()
	{
		if (!string.IsNullOrEmpty(DeeplinkComponent.NotificationType))
            return AppLaunchTriggers.Push_Notification;

		if (DeeplinkComponent.CurrentReward != null || DeeplinkComponent.Scene != null)
			return AppLaunchTriggers.Deeplink;

		var dplReferal = DeeplinkPlugin.GetMoreGamesReferal();
		if (!string.IsNullOrEmpty(dplReferal))
		{
			if (dplReferal.Contains("networkbonus"))
				return AppLaunchTriggers.MoreGames;
			else if (dplReferal.Contains("gameoftheweek"))
				return AppLaunchTriggers.GameOfTheWeek;
		}

		return AppLaunchTriggers.Organic;

	}

	/// <summary>
	/// For a deeplink it prefers the promo name, then the scene, then "Currency_Reward" when
	/// neither is set. For Organic it returns an empty string.
	/// </summary>
	protected string ChooseTriggerValue(AppLaunchTriggers trigger)
	{
		switch (trigger)
		{
			case AppLaunchTriggers.Deeplink:
				if (DeeplinkComponent.Promo != DeeplinkComponent.PromoName.UNDEFINED)
					return DeeplinkComponent.Promo.ToString();

				else if (!string.IsNullOrEmpty(DeeplinkComponent.Scene))
					return DeeplinkComponent.Scene.ToString();

                else
                    return "Currency_Reward";

			case AppLaunchTriggers.Push_Notification:
				return DeeplinkComponent.NotificationType;
			case AppLaunchTriggers.MoreGames:
				return "moregames";
			case AppLaunchTriggers.GameOfTheWeek:
				return "gameoftheweek";
		}

		return string.Empty;
	}

	/// <summary>
	/// Turns a null referral into an empty string, so the login_referal parameter is never null.
	/// </summary>
	protected string ChooseReferal()
	{
		if(string.IsNullOrEmpty(DeeplinkComponent.Referal))
			return string.Empty;

		return DeeplinkComponent.Referal;
	}

	//GETTERS + SETTERS

	public static AppPauseIntent CurrentIntent 
	{ 
		get{ return currentIntent; }
		set{ currentIntent = value;}
	}
}
