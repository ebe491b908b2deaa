/*
 * Runs the daily collect screen. Each time it is enabled it adds the login bonus (or the bonus
 * wheel winnings), the more-games bonus and a VIP extra into total, fills every label, and shows
 * either the collect button or the continue button. CollectBonus records the daily claim and
 * credits total to the player. It then starts the close animation or closes at once, and runs the
 * follow-ups: sounds, push scheduling, challenge credit and club points. Outside bonus-wheel mode,
 * while nothing can be collected, Update polls every 15th frame and redraws once a bonus becomes
 * available. A club toast that has to wait is handed from CollectBonus to DeactivateWindow through
 * shouldShowClubBonus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginBonusPopup : ConnectionlessPopupSingleton<LoginBonusPopup>
{
    protected const string TIMER_STATE = "timer_state";
    protected const string COLLECT_STATE = "collect_state";
    /// <summary>
    /// Static, so it keeps its value across openings within the process. It is set true after a
    /// collect, and later openings then show the bonus banner instead of the welcome banner.
    /// </summary>
    private static bool hasShown = false;
    
    public GameObject WelcomeBanner;
    public GameObject BonusBanner;
    
    public GameObject LoginBonusGroup;
    public GameObject LoginGroup;
    public UILabel LoginBonusLabel;
    public DynamicCountdownLabel LoginTimerLabel;

    public GameObject VIPGroup;
    public UILabel VIPLabel;
    public UILabel VIPLevel;
    public UILabel VIPPercentage;

    public GameObject MoreGamesGroupEntire;
    public GameObject MoreGamesGroup;
    public UILabel MoreGamesLabel;
    public UILabel MoreGamesInstallLabel;
    public DynamicCountdownLabel MoreGamesTimerLabel;

    public GameObject TapGroup;
    public UILabel TapLabel;
    public UILabel TotalLabel;

    public LoginBonusCloseAnimation closeAnimator;

    public GameObject collectButton;
    public GameObject continueButton;

    public AlternativeDisplay alternativeDisplay;
    public GameObject bonusWheelGroup;
    public GameObject bonusWheelAmountGroup;
    public UILabel bonusWheelAmount;
    public GameObject bonusWheelTimer;

    public AudioClip collectButtonClickSound;

    /// <summary>
    /// Running sum built by UpdateLabels and paid out by CollectBonus. Only OnEnable resets it to
    /// zero.
    /// </summary>
    decimal total = 0;
    /// <summary>
    /// Once true, Update stops polling the collect state.
    /// </summary>
    bool readyToCollect = false;

    /// <summary>
    /// Frame counter that lets Update poll only on every 15th frame.
    /// </summary>
    int internalTimer = 0;
    
    /// <summary>
    /// Set when a club toast must wait until the popup closes. DeactivateWindow consumes it.
    /// </summary>
    bool shouldShowClubBonus = false;

    void OnEnable()
    {
        // total and the deferred toast flag are cleared before UpdateLabels adds into total, so
        // each opening starts from zero.
        total = 0;
        shouldShowClubBonus = false;
        UpdateLabels();
        readyToCollect = (BonusCollect.CanCollect() || MoreGamesBonusManager.CanCollect);

        // The shown notification is posted 0.2 s later. The CancelInvoke in DelayCloseWindow also
        // cancels it if the window closes before then.
        Invoke("LoginBonusPopupIsShown", 0.2f);
    }

    void LoginBonusPopupIsShown()
    {
        // Posts ShownPopup true. DeactivateWindow posts the same notification with false.
        NotificationCenter.DefaultCenter.PostNotification(this, "BonusCollectShownPreviously", new Hashtable {{"ShownPopup",true}});
    }
    
    void UpdateLabels()
    {
        // When firstSession is true, neither branch runs and both banners keep their current
        // state.
        if(!hasShown && LoginManager.firstSession == false)
        {
            NGUITools.SetActive(WelcomeBanner, true);
            NGUITools.SetActive(BonusBanner, false);
        }
        else if(hasShown && LoginManager.firstSession == false)
        {
            NGUITools.SetActive(WelcomeBanner, false);
            NGUITools.SetActive(BonusBanner, true);
            LoginManager.firstSession = false;
        }
        
        // Base amount for the VIP percentage. In bonus-wheel mode, positive wheel winnings replace
        // it below.
        decimal loginBonusWinnings = 0;
        
        if(BonusCollect.CanCollect())
        {
            NGUITools.SetActive(LoginGroup, true);
            NGUITools.SetActive(LoginTimerLabel.gameObject, false);
            
            int loginBonusAmount = BonusCollect.CalculateBonus(false);
            
            LoginBonusLabel.text = loginBonusAmount.ToString(Game.numberFormatInt);
            
            total += loginBonusAmount;
            loginBonusWinnings = loginBonusAmount;
        }
        else
        {
            NGUITools.SetActive(LoginGroup, false);
            NGUITools.SetActive(LoginTimerLabel.gameObject, true);
        }

        decimal bonusWheelWinnings = BonusWheelWindow.GetTotalWheelWinnings();
        
        // In bonus-wheel mode, positive wheel winnings are added to total and shown; otherwise the
        // timer is shown. Outside that mode the whole wheel group is hidden.
        if(App.Configuration.appConfig.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel)
        {
            if (bonusWheelWinnings > 0)
            {
                total += bonusWheelWinnings;
                NGUITools.SetActive(bonusWheelAmountGroup, true);
                NGUITools.SetActive(bonusWheelTimer, false);
                bonusWheelAmount.text = bonusWheelWinnings.ToString(Game.numberFormatInt);
                loginBonusWinnings = bonusWheelWinnings;
            }
            else
            {
                NGUITools.SetActive(bonusWheelAmountGroup, false);
                NGUITools.SetActive(bonusWheelTimer, true);
            }
        }
        else
        {
            NGUITools.SetActive(bonusWheelGroup, false);
        }

        bool moreGamesUnlocked = FeatureLocker.IsFeatureUnlocked("MORE GAMES LOGIN", 6);
        // The more-games section appears only when the feature is unlocked and the manager allows
        // it. Its bonus is added only while it can be collected.
        bool showMoreGames = moreGamesUnlocked && MoreGamesBonusManager.CanShowMoreGames;
        NGUITools.SetActive(MoreGamesGroupEntire, showMoreGames);
        
        if (showMoreGames)
        {
            MoreGamesInstallLabel.text = Localization.Localize("install_games", "INSTALL GAMES", false) + ": " + MoreGamesBonusManager.GamesInstalledRatio;
            
            if(MoreGamesBonusManager.CanCollect && showMoreGames)
            {
                NGUITools.SetActive(MoreGamesGroup, true);
                NGUITools.SetActive(MoreGamesTimerLabel.gameObject, false);
            
                MoreGamesLabel.text = MoreGamesBonusManager.GetTotalBonus().ToString(Game.numberFormatInt);
                
                total += MoreGamesBonusManager.GetTotalBonus();
            }
            else
            {
                NGUITools.SetActive(MoreGamesGroup, false);
                NGUITools.SetActive(MoreGamesTimerLabel.gameObject, true);
            }
        }

        // The login bonus group is hidden in bonus-wheel mode and shown in every other mode.
        if(App.Configuration.appConfig.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel)
        {
            NGUITools.SetActive(LoginBonusGroup, false);
        }
        else
        {
            NGUITools.SetActive(LoginBonusGroup, true);
        }

        SetTapGroup(NativeCallbacks.getTaps());

        VIPLevel.text = string.Format(Localization.Localize("level_with_vip_percent_lower", "Level {0} (+{1}%)", false), DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2).ToString(), (DefaultHandler<VipHandler>.Instance.GetLoginBonusPercentByLevel(-1) * 100).ToString());
        // The VIP extra is the percentage times the base. Example: a base of 1000 at 0.25 gives
        // 250, the level label shows +25%, and with nothing else collectable total becomes 1250.
        decimal additionalCreditsVIP = (decimal)DefaultHandler<VipHandler>.Instance.GetLoginBonusPercentByLevel(-1) * loginBonusWinnings;
        VIPLabel.text = additionalCreditsVIP.ToString(Game.numberFormatInt);
        total += additionalCreditsVIP;
        
        if(null != alternativeDisplay)
        {
            alternativeDisplay.ShowAlternative(App.Configuration.appConfig.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel);
        }

        // Exactly one of the two buttons is shown: collect when total is above zero, continue when
        // it is zero or less.
        NGUITools.SetActive(collectButton, (total > 0));
        NGUITools.SetActive(continueButton, (total <= 0));
        
        TotalLabel.text = total.ToString(Game.numberFormatInt);
    }

    void SetTapGroup(int taps)
    {
        taps = -1;
        if(taps <= 0)
        {
            NGUITools.SetActive(TapGroup, false);
            return;
        }
        
        if(hasShown == false && taps > 0)
        {
            TapLabel.text = taps.ToString(Game.numberFormatInt);
            total += taps;
            TotalLabel.text = total.ToString(Game.numberFormatInt);
        }
        else
        {
            taps = 0;
            TapLabel.text = taps.ToString(Game.numberFormatInt);
        }
    }

    /// <summary>
    /// Pays out the total computed by UpdateLabels; it does not add the parts up again. The
    /// daily-claim bookkeeping runs only if the login bonus can be collected at call time, but
    /// crediting and closing run either way.
    /// </summary>
    void CollectBonus()
    {
        // Without a player, nothing is recorded, credited or closed.
        if(App.Player == null)
            return;

        int basePayout = BonusCollect.CalculateBonus(false);
        bool originalCanCollect = BonusCollect.CanCollect();
        
        
        if(originalCanCollect)
        {
            // The claim time and amount are stored on the player and saved right away, before the
            // UI and tracking steps that follow.
            App.Player.last_daily_credits = DateTimeCheat.UtcNow;
            App.Player.last_daily_amount = BonusCollect.CalculateBonus(false);

            App.Player.SaveState();

            BonusCollect.SetUpState();

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("Amount",BonusCollect.CalculateBonus(false));
            App.Tracker.track(Events.BONUS_COLLECTED,parameters,false);

			// If bonus spins are pending, the main menu is hidden and the machine chooser opens.
			// Otherwise machine launching is re-enabled, provided the machine state manager
			// exists.
			bool giveBonusSpins = Game.numberOfBonusSpins > 0;
            if(giveBonusSpins) {
	            MonoSingleton<GameControlUI>.Instance.HideMainMenuUI();
	            MonoSingletonSelfGenerating<SlotsEngine>.Instance.activateBonusSpinsOnNextMachine = true; // choose machine will activate it.
	            ConnectionlessPopupManager.EnableWindow<BonusSpinsChooseMachine>(146, true);
            }
	        else if(MonoSingleton<MachineStateManager_03>.Instance) {
	            MonoSingleton<MachineStateManager_03>.Instance.AllowMachineLaunching(true);
            }
        
            NotificationCenter.DefaultCenter.PostNotification(this, "OnBonusCollected");
        }

        if(MoreGamesBonusManager.CanCollect)
        {
            // Clearing the flag keeps a later UpdateLabels from counting the more-games bonus
            // again.
            MoreGamesBonusManager.CanCollect = false;
        }
                
        SetTapGroup(0); // they can't collect again
        NativeCallbacks.tapsCollected = true;
        BonusWheelWindow.HandleBonusCollected();
        
        // Marks the popup as shown for the rest of the process, which switches later openings to
        // the bonus banner.
        hasShown = true;
        
        // Credits the whole displayed total, VIP extra and more-games bonus included, in one call,
        // then saves.
        App.Player.AddCredits(total);
        App.Player.SaveState();
        
        // With a close animator the window stays active until it is deactivated later. Without one
        // it closes here, before the club code below runs.
        if(closeAnimator)
        {
            closeAnimator.DoCloseAnimation(total > 0);
        }
        else
        {
            DeactivateWindow();
        }
        
        SlotsSounds slotSound = MonoSingleton<SlotsSounds>.Instance;
        // The sound singleton may be null, so every later sound call checks it first.
        if(slotSound == null) {
            Debug.LogError("SlotsSounds.Instance was null when collecting bonus. Failing gracefully with no sound.");
        }
        
        // The win sound, push scheduling, average bet, challenge credit, boosted spins and club
        // points all run only when something was paid out.
        if(total > 0)
        {
            if (slotSound != null)
                slotSound.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.collectWinSound, "UI", false);
            
            BonusCollect.SchedulePushNotifications();

            Game.CalcAverageBet();

            if(MonoSingletonSelfGenerating<ChallengeTracker>.Instance != null) {
                MonoSingletonSelfGenerating<ChallengeTracker>.Instance.CollectedLoginBonus();
            }
            else {
                Debug.LogError("ChallengeTracker.Instance is null when collecting bonus. Failing somewhat gracefully but a challenge may not have tracked correctly.");
            }
            
            if (SlotsApp.game == GlobalGameNames.GameNames.SLOTS)
            {
                if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.SWEATY_TOUCH || SlotsApp.umbrellaGame == UmbrellaGames.GameNames.SWEATY_TOUCH_V2)
                {
                    SlotsRNGGod.fifthBoostedSpins = 50;
                }
            }
            
            // Club points are contributed only when the clubs feature exists and is unlocked.
            if (FeatureLocker.FeatureExists("CLUBS")
                && FeatureLocker.IsFeatureUnlocked("CLUBS", 10))
            {
                
                ClubManager.contribute(ClubManager.ClubPointsEarned_CollectBonus, ContributionCondition.BONUS_COLLECT);
                
                // If the popup is still open the toast is held until DeactivateWindow, so it
                // appears after the popup closes.
                if (!gameObject.activeSelf)
                    ShowClubToast();
                else
                    shouldShowClubBonus = true;
            }            
        }
        
        // The click sound plays even when total was zero.
        if (slotSound != null)
            slotSound.PlaySound(collectButtonClickSound,"UI",false);
    }
    
    /// <summary>
    /// Queues a club-points toast holding the points earned and, when a club manager exists, the
    /// previous local contribution. A missing toast manager is logged and nothing is queued.
    /// </summary>
    void ShowClubToast()
    {
        ToastNotificationManager toastMgr = ToastNotificationManager.Instance;
        if (toastMgr != null) 
        {
            Hashtable notificationData = new Hashtable();
            notificationData.Add("type", "Login_Bonus");
            notificationData.Add("amount", ClubManager.ClubPointsEarned_CollectBonus);
            
            if (ClubManager.Instance != null)
			{
				notificationData.Add("prev", ClubManager.Instance.LocalClubContribution);
			}
			
            notificationData.Add("color", (int)ToastNotificationManager.ToastColor.GRAY);
            Notification note = new Notification(null, "dailygoal", notificationData);
            toastMgr.AddNotificationToQueue( new Notification(null, "club_points", notificationData), (int)ToastNotificationManager.Priority.MODERATELY_IMPORTANT );            
        }
        else
        {
            Debug.LogError("ToastNotificationManager.Instance is null when collecting bonus. Failing somewhat gracefully but a toast didn't fire and show correclty.");
        }
    }

    /// <summary>
    /// Shows any deferred club toast before hiding the window, then tells listeners the popup is no
    /// longer shown.
    /// </summary>
    void DeactivateWindow()
    {
        if (shouldShowClubBonus)
            ShowClubToast();
        
        NGUITools.SetActive(gameObject, false);
        NotificationCenter.DefaultCenter.PostNotification(this, "BonusCollectShownPreviously", new Hashtable{ {"ShownPopup",false } });
    }

    /// <summary>
    /// Cancels every pending Invoke on this component, including the delayed shown notification,
    /// and schedules one deactivation after delay seconds.
    /// </summary>
    public void DelayCloseWindow(float delay)
    {
        CancelInvoke();
        Invoke("DeactivateWindow", delay);
    }
    
    /// <summary>
    /// Example: polling runs on frames 15, 30, 45 and so on, and stops once readyToCollect turns
    /// true. It never runs in bonus-wheel mode, where readyToCollect keeps the value set in
    /// OnEnable.
    /// </summary>
    void Update()
    {                      
        if ((++internalTimer) % 15 == 0 && App.Configuration.appConfig.bonusCollectType != ApplicationConfig.BonusCollectType.BonusWheel && !readyToCollect)
        {
            readyToCollect = (BonusCollect.CanCollect() || MoreGamesBonusManager.CanCollect);
            
            if (readyToCollect)
                UpdateLabels();
        }
    }
}
