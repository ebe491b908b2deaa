/*
 * Drives the in-game slot controls. In Awake it subscribes to NotificationCenter messages, and it
 * reacts to spin start and end, data-ready, store-close and bet-change messages by switching the
 * bonus-spin visuals, the double-up button, the low-credit prompts and the experience effects. It
 * reads machine state through slotsEngine, which is cached in Awake or Start depending on
 * initMenuWhen. Start also replaces inspector references with objects found in the scene. Status
 * bars are shown or hidden by posting notifications, so their views can react without this class
 * touching them directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.wellezo.core.util;
using Com.Scheduler;
using Wellezo.Core.P3.Platform;
using com.ootii.Geometry;
using Com.HitItHard.Loaders;

public class GameControlUI : MonoSingleton<GameControlUI>
{
    public enum TimeSpeed
    {
        normal,
        fast,
        slow
    }

    /// <summary>
    /// Chooses which wins display coin stacks; only AllWins makes WaitForCoinsToUpdateStats true.
    /// </summary>
    public enum InGameCoinStacksOption
    {
        AllWins,
        BigWinsOnly,
        NO_COIN_FLY
    }

    /// <summary>
    /// Exposes the NO_COIN_FLY value under a second name, so callers can write
    /// CoinShowType.NO_COIN_FLY.
    /// </summary>
    public static class CoinShowType { public const InGameCoinStacksOption NO_COIN_FLY = InGameCoinStacksOption.NO_COIN_FLY; }

    [HideInInspector]
    public MenuGrid menuGrid;

    /// <summary>
    /// Decides whether InitMachineLeveling and the slotsEngine cache run in Awake or in Start.
    /// </summary>
    public enum StartOrAwake
    {
        Awake,
        Start
    }

    public StartOrAwake initMenuWhen = StartOrAwake.Awake;

    /// <summary>
    /// Stays null until Awake or Start caches it, depending on initMenuWhen. Any method that reads
    /// slotsEngine.machine before then throws a NullReferenceException.
    /// </summary>
    private SlotsEngine slotsEngine = null;

    public UIButton powerSpinButton;


    public bool playingMinigameOutsideSpin = false;  //this value is true only when a player is playing a minigame before putting in a donation


    public GameObject lowCreditsSlideDownPrompt;
    public GameObject notCreditsMaxBetPrompt;
    /// <summary>
    /// Set the first time ShowNotCreditsMaxBetPrompt shows the prompt; while it is true, that
    /// method never shows the prompt again.
    /// </summary>
    public bool notCreditsMaxBetPromptAppeared = false;

    /// <summary>
    /// True only for AllWins; BigWinsOnly and NO_COIN_FLY both give false.
    /// </summary>
    public bool WaitForCoinsToUpdateStats
    {
        get
        {
            return this.showCoinStacks == InGameCoinStacksOption.AllWins;
        }
    }

    public InGameCoinStacksOption showCoinStacks = InGameCoinStacksOption.AllWins;

    public ParticleSystem scoreParticle;

    public HideDuringBonusSpins[] hideDuringBonusSpins;

    public UILabel levelLabel;
    public UILabel expLabel;
    public UISlider expSlider;
    public SliderParticleEffect expSliderEffect;
    public UILabel nextLevelLabel;
    public ParticleSystem particleBetExp;
    public ParticleSystem particleBetExpPortrait;
    public GameObject effectObjectBetExp;

    public PlayerExperienceBar playerExpBar { get; private set; }

    public UIPanel[] mainMenuUIPanels;

    public UITweener ReelsFrameFreeSpin;
    public GameObject bonusSpinCount;
    public UILabel bonusSpinsRemainingLabel;
    public GameObject freeSpin2XLabel;

    /// <summary>
    /// Last creditWinningsMult recorded by ShowMultiplier; HideMultiplier resets it to 0.
    /// </summary>
    private decimal lastMultiplier = 1.0M;


    /// <summary>
    /// Cleared by SetMaxBet after a new player's first max bet has been tracked, or right away for
    /// a player who is not new.
    /// </summary>
    bool firstMaxBetEver = true;
    bool firstBetChangeEver = true;
    bool firstStairwayEver = true;
    /// <summary>
    /// True only during the 0.6 s after OnReelsInitialized, until disableEntryToGame runs.
    /// </summary>
    bool firstEntryToGame = false;
    /// <summary>
    /// Passed to StageHandler.UpdateMenuItems by SetupLegacyMenuSystems, which then clears it, so a
    /// true value applies to one menu update only.
    /// </summary>
    bool previous = false;
    /// <summary>
    /// Raised by bettingTipSpinTracker for each low bet and reset to 0 by bettingTipCheck when a
    /// higher bet is chosen.
    /// </summary>
    int lowBetCount = 0;
    /// <summary>
    /// Static, so it is shared across instances and stays set after this object is destroyed, which
    /// limits showBettingTip to a single tip.
    /// </summary>
    public static bool bettingTipShownThisSession = false;

    public GameObject doubleUpButton;

    /// <summary>
    /// Credits worth five spins at the current play price; for example, a play price of 200 gives
    /// 1000. It returns 0 with an empty bet table or no machine, and CheckLowCredits then reacts
    /// only at 0 credits or fewer.
    /// </summary>
    [SerializeField]
    public decimal lowCreditsThreshold
    {
        get
        {
            if (Economy.getBetCount() < 1)
            {
                return 0;
            }
            if (SlotsEngine.Instance.machine == null)
            {
                 return 0;
            }
            return SlotsEngine.Instance.machine.currentPlayPrice * 5.0M;
        }
    }

    private TimeSpeed timeSpeed = TimeSpeed.normal;

    #region Monobehaviours
    public bool isPreviousStage
    {
        get { return previous; }
        set { previous = value; }
    }

    /// <summary>
    /// With initMenuWhen left at Awake, this is where machine leveling starts and slotsEngine is
    /// cached; the editor-only scene checks also run here.
    /// </summary>
    public void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnReelsInitialized");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerCreditsCountingUp");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnServerSync");
        NotificationCenter.DefaultCenter.AddObserver(this, "ShowOutOfCredits");
        NotificationCenter.DefaultCenter.AddObserver(this, "CancelAutoSpinButton");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnMachinesCreated");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinUI");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBetSelectionChange");

        if ( UnityEngine.Application.isEditor ) {
            CheckGameUISetup();
        }
        // A missing key leaves the volume as it is; only a stored 0 mutes the listener.
        if (PlayerPrefs.HasKey("AudioPlaybackEnabled") && PlayerPrefs.GetInt("AudioPlaybackEnabled") == 0)
            AudioListener.volume = 0;

        if (lowCreditsSlideDownPrompt 
            && lowCreditsSlideDownPrompt.activeSelf == false)
        {
            string error = "Low-Credits Top-Up Slide-Down is inactive on Awake(), this will cause NotificationCenter collection was modified errors. ";
            D.LogClientError("NA", "default", lowCreditsSlideDownPrompt.gameObject, error);
        }

        if (TransitionUILoader.Instance == null)
        {
            Debug.LogError("Transition UI not loaded");
        }

        if (SlotsSoundsLoader.Instance == null)
        {
            Debug.LogError("SlotsSounds not created");
        }

        // When initMenuWhen is Start, this block is skipped and Start performs the same two steps
        // instead.
        if (initMenuWhen == StartOrAwake.Awake)
        {
            InitMachineLeveling();
            slotsEngine = SlotsEngine.Instance as SlotsEngine;
        }
    }//end Awake()

    private void InitMachineLeveling()
    {
        // If GetInstanceOfType returns the instance directly, it is loaded here; an instance
        // delivered later through the callback is loaded in onMachineLeveling.
        MachineLeveling frictionless = InstantiatorManager.GetInstanceOfType(typeof(MachineLeveling).Name, extraLookup: false, onInstanceLoad: onMachineLeveling) as MachineLeveling;
        if (frictionless)
            frictionless.load();
    }

    /// <summary>
    /// The as cast gives null for any other component type, and then nothing is loaded.
    /// </summary>
    private void onMachineLeveling(Component comp)
    {
        MachineLeveling machineLeveling = comp as MachineLeveling;

        if (machineLeveling)
            machineLeveling.load();
    }

    private void OnDestroy()
    {
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinStarted");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinEnded");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "UpdatePlayerStats");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnReelsInitialized");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnPlayerCreditsCountingUp");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnServerSync");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "ShowOutOfCredits");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnStoreClose");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnBetSelectionChange");
    }


    /// <summary>
    /// AssignProperties has to run before the bonus-spin calls, because BonusSpinMode and
    /// UpdateBonusSpinsText use bonusSpinCount and bonusSpinsRemainingLabel, which it may replace.
    /// </summary>
    public void Start()
    {
        if (initMenuWhen == StartOrAwake.Start)
        {
            InitMachineLeveling();
            slotsEngine = SlotsEngine.Instance as SlotsEngine;
        }

        AssignProperties();
        FindObjectsWithHideDuring();

        this.Invoke("checkHideCountInTime", 3f);
        ToggleDoubleUpButton(false);
        // Enters bonus-spin mode at once when the machine already holds bonus tokens at start.
        if (slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) > 0)
        {
            BonusSpinMode(true);
        }
        UpdateBonusSpinsText();

        HideSpinXLabels(false); // Hide Bonus Spin X (2 and 3) to error proof for the differ feature from resuming bonus spins on lauch
    }

    /// <summary>
    /// The scene is searched only when the inspector array is null or empty, so a filled inspector
    /// list is kept as it is. FindObjectsOfType returns active objects only, so objects that are
    /// already hidden are not collected.
    /// </summary>
    public void FindObjectsWithHideDuring()
    {
        //Find all the items to be hidden/shown in the bonus spin
        if (this.hideDuringBonusSpins == null || this.hideDuringBonusSpins.Length == 0)
        {
            hideDuringBonusSpins = GameObject.FindObjectsOfType(typeof(HideDuringBonusSpins)).Cast<HideDuringBonusSpins>().ToArray();
        }
    }

    void checkHideCountInTime()
    {
    }

    // Mainly for debuggin purpose to see how many and which items are in the hideDuringBonusSpins list
    string doListDebugBonusHideList()
    {
        // Produces the names separated by commas, then the count; for example, "A, B,  2" for two
        // items.
        string listDebug = string.Empty;
        foreach (HideDuringBonusSpins item in hideDuringBonusSpins)
        {
            listDebug += item.gameObject.name + ", ";
        }
        return "GameControlUI Awake, hide during Bonus Spins List: " + listDebug + " " + hideDuringBonusSpins.Length;
    }


    public void OnMachinesCreated()
    {
    }

    /// <summary>
    /// Only enters bonus-spin mode here; OnSpinEnded leaves it once the tokens run out.
    /// </summary>
    public void OnFreeSpinUI()
    {
        if (slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) > 0)
        {
            BonusSpinMode(true);
        }
    }

    /// <summary>
    /// Finds the menu grid, then shows the stage that matches the player's level and refreshes its
    /// items with the previous flag.
    /// </summary>
    public void SetupLegacyMenuSystems()
    {
        menuGrid = GameObject.FindObjectOfType(typeof(MenuGrid)) as MenuGrid;

        if (StageHandler.Instance != null)
        {
            StageHandler.Instance.InitializeMenu();
            int stage = StageHandler.Instance.GetStageIndexFromLevel(App.Player.level);
            StageHandler.Instance.ShowStage(stage);
            StageHandler.Instance.UpdateMenuItems(previous);

            if (previous)
            {
                previous = false;
            }
        }
    }

    /// <summary>
    /// Opens a 0.6 s first-entry window; the Invoke by name calls disableEntryToGame to close it.
    /// </summary>
    public void OnReelsInitialized()
    {
        firstEntryToGame = true;
        this.Invoke("disableEntryToGame", 0.6f);
    }

    private void disableEntryToGame()
    {
        firstEntryToGame = false;
    }

    #region OnClick Events to be placed in the buttons

    #region Power Spin Up

    public void ShowPowerUpActivate()
    {
        // Cancel Auto Spin
        if (ButtonAutoSpin.Instance != null)
        {
            ButtonAutoSpin.Instance.CancelAutoSpin();
        }
    }

    #endregion Power Spin Up

    #endregion

    #region Level / Advancement related UI methods

    /// <summary>
    /// Passing false does nothing; the level-up display runs only for true.
    /// </summary>
    public void ShowLevelUpWindow(bool showActualWindow = true)
    {
        if (showActualWindow)
        {
            this.ShowLevelUpNow();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Falls back to the queued level-up popup when AssignProperties found no experience bar.
    /// Otherwise it plays the bar's level-up, contributes level-up club points and, if clubs are
    /// unlocked, queues a club_points toast.
    /// </summary>
    private void ShowLevelUpNow()
    {
        if (playerExpBar == null)
        {
            //Old Level Up: will be removed once the Player Experience Bar view is removed.
            ConnectionlessPopupManager.EnableWindow<LevelupPopup>(priority: 2, doQueue: true);
        }
        else
        {
            playerExpBar.levelupFrictionless.TurnOn();
            ClubManager.contribute(ClubManager.ClubPointsEarned_LevelUp, ContributionCondition.LEVEL_UP);
            // Manually add to Toast Queue
            if (FeatureLocker.FeatureExists("CLUBS") && FeatureLocker.IsFeatureUnlocked("CLUBS", FeatureLocker.LockPoints.CLUB_LOCALTIP))
            {
                // The toast arguments are the type, the amount, the previous local contribution
                // when a club manager exists, and a colour index.
                Hashtable myArgs = new Hashtable();
                myArgs.Add("type", "LEVEL_UP");
                myArgs.Add("amount", ClubManager.ClubPointsEarned_LevelUp);
                
                if (ClubManager.Instance != null)
                    myArgs.Add("prev", ClubManager.Instance.LocalClubContribution);
                
                myArgs.Add("color", 1);
                Notification note = new Notification(null, "dailygoal", myArgs);
                ToastNotificationManager.Instance.AddNotificationToQueue(new Notification(null, "club_points", myArgs), 1);
            }
        }
    }
    #endregion Level / Advancement related UI methods
    
    /// <summary>
    /// Restores the bottom bar and plays the reel-frame tween forward, the opposite direction to
    /// ShowMultiplier.
    /// </summary>
    public void FinishSpinResults()
    {
        ShowStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
        TweenReelFrames(true);
    }

    public void HideSpinXLabels(bool isActive)
    {
        if (FreeSpinUI.Instance != null)
        {
            FreeSpinUI.Instance.Spin2xLabelSetActive(false);
            FreeSpinUI.Instance.Spin3xLabelSetActive(false);
        }
    }

    /// <summary>
    /// True plays the tweener forward and false plays it in reverse; nothing happens without an
    /// assigned tweener.
    /// </summary>
    public void TweenReelFrames(bool playDirection)
    {
        if (ReelsFrameFreeSpin != null)
        {
            ReelsFrameFreeSpin.Play(playDirection);
        }
    }

    public void HideAllControls()
    {
        HideStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
        HideStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);
        HideStatusBar(ToggleStatusBarPosition.ControlsType.RightStatusBar);
        HideStatusBar(ToggleStatusBarPosition.ControlsType.LeftStatusBar);
    }

    public void ShowAllControls()
    {
        ShowStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
        ShowStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);
        ShowStatusBar(ToggleStatusBarPosition.ControlsType.RightStatusBar);
        ShowStatusBar(ToggleStatusBarPosition.ControlsType.LeftStatusBar);
    }

    /// <summary>
    /// Posts one message per bar rather than changing views directly; hiding the top bar also posts
    /// OnDisplayUIElement.
    /// </summary>
    public void HideStatusBar(ToggleStatusBarPosition.ControlsType statusBarType)
    {
        switch (statusBarType)
        {
            case ToggleStatusBarPosition.ControlsType.BottomStatusBar:

                NotificationCenter.DefaultCenter.PostNotification(this, "OnHideBottomStatusBar");
                break;

            case ToggleStatusBarPosition.ControlsType.TopStatusBar:

              NotificationCenter.DefaultCenter.PostNotification(this, "OnHideTopStatusBar");
              NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayUIElement");
                
                break;

            case ToggleStatusBarPosition.ControlsType.RightStatusBar:

                NotificationCenter.DefaultCenter.PostNotification(this, "OnHideRightStatusBar");
                break;

            case ToggleStatusBarPosition.ControlsType.LeftStatusBar:

                NotificationCenter.DefaultCenter.PostNotification(this, "OnHideLeftStatusBar");
                break;
        }
    }

    public void ShowStatusBar(ToggleStatusBarPosition.ControlsType statusBarType)
    {
        switch (statusBarType)
        {
            case ToggleStatusBarPosition.ControlsType.BottomStatusBar:

                NotificationCenter.DefaultCenter.PostNotification(this, "OnShowBottomStatusBar");
                break;

            case ToggleStatusBarPosition.ControlsType.TopStatusBar:

                // For a ThunderBuffalo machine with at least one miss, the top bar stays hidden.
                // The short-circuit && runs the cast only after the type check passes.
                if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.ThunderBuffalo && ((ThunderBuffaloSlotMachine)SlotsEngine.Instance.machine).numMisses > 0)
                    break;

                NotificationCenter.DefaultCenter.PostNotification(this, "OnShowTopStatusBar");                                

                break;

            case ToggleStatusBarPosition.ControlsType.RightStatusBar:

                NotificationCenter.DefaultCenter.PostNotification(this, "OnShowRightStatusBar");
                break;

            case ToggleStatusBarPosition.ControlsType.LeftStatusBar:

                NotificationCenter.DefaultCenter.PostNotification(this, "OnShowLeftStatusBar");
                break;
        }
    }

    /// <summary>
    /// True hides every HideDuringBonusSpins object and shows the spin counter; false reverses
    /// both. The double-up button is hidden in either case. A missing bonusSpinCount stops the
    /// method before anything changes.
    /// </summary>
    public void BonusSpinMode(bool state)
    {
        if (bonusSpinCount == null)
        {
            D.LogClientError("NA", "default", this, "bonusSpinCount is null in GameControlUI", gameObject);
            return;
        }

        FindObjectsWithHideDuring();

        foreach (HideDuringBonusSpins item in hideDuringBonusSpins)
        {
            NGUITools.SetActive(item.gameObject, !state);
        }
        NotificationCenter.DefaultCenter.PostNotification(this, "ReachDestination");
        ToggleDoubleUpButton(false);
        NGUITools.SetActive(bonusSpinCount, state);
        UpdateBonusSpinsText();
    }

    /// <summary>
    /// Writes the machine's current BONUS token count; when no label is assigned, the update is
    /// skipped.
    /// </summary>
    public void UpdateBonusSpinsText()
    {
        if (bonusSpinsRemainingLabel)
        {
            bonusSpinsRemainingLabel.text = slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS).ToString();
        }
    }

    public void OnDoubleBetPress()
    {
        slotsEngine.DoubleBetLevel();
    }

    public void OnMaxBetPress()
    {
        SetMaxBet();
    }

    /// <summary>
    /// Enables all lines first, then sets either the top bet level or the highest bet the player
    /// can afford. For a new player the first call sends one MAX_BET_FTUX event; for any other
    /// player the flag is only cleared.
    /// </summary>
    public void SetMaxBet(bool setHighestAffordable = false)
    {
        slotsEngine.machine.SetLineLevel(slotsEngine.machine.numberOfLines);
        
        if (setHighestAffordable)
        {
            slotsEngine.SetHighestAffordableBet(false);
        }
        else
        {
            slotsEngine.SetMaxBetLevel();
        }

        if (App.Player.isNew)
        {
            if (firstMaxBetEver)
            {
                Dictionary<string, object> maxBetFirstData = new Dictionary<string, object>();
                maxBetFirstData.Add("Count", "1");
                App.Tracker.track(Events.MAX_BET_FTUX, maxBetFirstData, false);
                firstMaxBetEver = false;
            }
        }
        else
        {
            firstMaxBetEver = false;
        }
    }

    public void OnHighestAffordableBetPress()
    {
        SetMaxBet(true);
    }


    #region Multiplier

    /// <summary>
    /// The comparison only records the new multiplier; in both cases the reel frames tween in
    /// reverse.
    /// </summary>
    public void ShowMultiplier()
    {
        if (slotsEngine.machine.creditWinningsMult != lastMultiplier)
        {
            lastMultiplier = slotsEngine.machine.creditWinningsMult;
        }

        TweenReelFrames(false);
    }//end ShowMultiplier()

    public void HideMultiplier()
    {
        lastMultiplier = 0;
        TweenReelFrames(true);
    }//end HideMultiplier()
    #endregion Multiplier

    public void OnButtonGetMorePressed()
    {
        GeneralPurchaseWindow purchaseWindow = GameObject.FindObjectOfType(typeof(GeneralPurchaseWindow)) as GeneralPurchaseWindow;
    }

    #region NotificationCenter Responses
    /// <summary>
    /// On normal spins it plays the portrait experience particle in portrait layout. Otherwise,
    /// when no game event runs, it plays the landscape particle and shows the flying star, which
    /// also stays off while donating.
    /// </summary>
    public void OnSpinStarted(Notification notification)
    {
        if (slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL)
        {
            if (particleBetExpPortrait != null && UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait)
            {
                particleBetExpPortrait.Play();
            }
            else if (slotsEngine.currentGameEvent == null)
            {
                if (particleBetExp)
                {
                    particleBetExp.Play();
                }
                if (effectObjectBetExp && !DonationsManager.isDonating)
                {
                    NGUITools.SetActive(effectObjectBetExp, true);
                }
            }
        }

        UpdateBonusSpinsText();

        ToggleDoubleUpButton(false);

        // Stops here with an empty bet table, so getBet is never called with index -1 below.
        if (Economy.getBetCount() < 1)
        {
            return;
        }

        // Unlocks the max-bet achievement when the spin bet reaches the last bet in the table and
        // all lines are played; for example, a top bet of 5000 on 25 of 25 lines.
        if (slotsEngine.machine.spinBetLevel >= Economy.getBet(Economy.getBetCount() - 1) && slotsEngine.machine.spinLineLevel == slotsEngine.machine.numberOfLines)
        {
            AchievementsManager.UnlockAchievement(AchievementsManager.SLOTS_MAX_BET);
        }
    }//end OnSpinStarted()

    /// <summary>
    /// Declared as IEnumerator but contains no yield, so it runs synchronously and returns null. It
    /// leaves bonus mode when the last bonus token is spent and checks low credits when the next
    /// spin is normal. It offers double-up when the last award was positive, the next spin is
    /// normal or none, and no game event runs.
    /// </summary>
    public IEnumerator OnSpinEnded(Notification notification)
    {
        if (slotsEngine.machine.spinType == SlotMachine.SpinType.BONUS)
        {
            if (slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) <= 0)
            {
                BonusSpinMode(false);
            }
        }

        if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL)
            CheckLowCredits();

        if (Game.DubZilch.last_awarded_amount > 0 && (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL || slotsEngine.machine.NextToken() == SlotMachine.SpinType.NONE) && slotsEngine.currentGameEvent == null)
        {
            ToggleDoubleUpButton(true);
        }

        return null;
    }



    /// <summary>
    /// Refreshes experience and level labels from player data and checks for a level-up only in the
    /// game scene, then re-evaluates the low-credit prompt.
    /// </summary>
    public void OnDataReady(Notification notification = null)
    {
        PlayerScore.Instance.SetExp(App.Player.experience);
        StartCoroutine(PlayerScore.Instance.UpdateExperienceUI(0f));

        int playerLevel = App.Player.level;
        if (levelLabel != null)
        {
            this.levelLabel.text = (playerLevel).ToString();
        }

        if (nextLevelLabel)
        {
            // The "n0" format adds group separators and drops decimals; for example, 12500 shows
            // as "12,500" under an English culture.
            this.nextLevelLabel.text = Economy.xpNeeded.ToString("n0");
        }

        if (Game.currentScene == Game.GameScenes.game)
        {
            PlayerScore.Instance.CheckForLevelUp();
        }

        CheckLowCredits();
    }//end OnDataReady()

    private void OnStoreClose()
    {
        CheckLowCredits();
    }

    /// <summary>
    /// Shows the prompt only when the next spin is normal and credits are at or below
    /// lowCreditsThreshold, and hides it otherwise. Without an OOCFlow, and when the last payout is
    /// below the play price, a consolation award that is ready takes precedence and the prompt is
    /// left untouched. For example, with threshold 1000, credits 800, payout 0 and price 200, a
    /// ready award returns early.
    /// </summary>
    private void CheckLowCredits()
    {
        if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL && App.Player.credits <= this.lowCreditsThreshold)
        {
            if (null != OOCFlow.Instance)
            {
                ShowLowCreditsPrompt();
            }
            else if (slotsEngine.machine.finalCreditPayout < slotsEngine.machine.currentPlayPrice)
            {
                if (ConsolationAward.GetReadyToGrantLowCreditAward())
                {
                    return;
                }
                else
                {
                    ShowLowCreditsPrompt();
                }
            }
            else
            {
                ShowLowCreditsPrompt();
            }
        }
        else
        {
            ShowLowCreditsPrompt(false);
        }
    }//end CheckLowCredits()

    /// <summary>
    /// Prefers the OOCFlow instance when one exists, and otherwise opens the out-of-credits popup.
    /// </summary>
    public void ShowOutOfCredits(Notification notification = null)
    {
        if (null != OOCFlow.Instance)
        {
            OOCFlow.Show();
        }
        else
        {
            ConnectionlessPopupManager.EnableWindow<OutOfCreditsMessage>(128, true);
        }
    }

    /// <summary>
    /// Re-evaluates the low-credit prompt for the new bet, then resets the low-bet count if the
    /// selection exceeds the threshold.
    /// </summary>
    private void OnBetSelectionChange()
    {
        CheckLowCredits();
        bettingTipCheck(SlotsEngine.betLevelSelection);
    }

    #endregion NotificationCenter Responses

    /// <summary>
    /// Each panel fades to transparent over 0.5 s after a 1 s delay, so the fade ends 1.5 s after
    /// the call.
    /// </summary>
    public void HideMainMenuUI()
    {
        for (int i = 0; i < mainMenuUIPanels.Length; i++)
        {
            TweenAlpha tween = TweenAlpha.Begin(mainMenuUIPanels[i].gameObject, .5f, 0);
            tween.delay = 1;
        }

        // Transition Sound Handler
        FullScreenManager.FireFullScreen();
    }

    public void ShowMainMenuUI()
    {
        for (int i = 0; i < mainMenuUIPanels.Length; i++)
        {
            // Fades back to opaque over 0.5 s, with no delay.
            TweenAlpha tween1 = TweenAlpha.Begin(mainMenuUIPanels[i].gameObject, .5f, 1);
            tween1.delay = 0;

        }
    }

    #region Report Low Bets
    /// <summary>
    /// The low-bet threshold is the third bet when the table holds more than two bets, and the
    /// first bet otherwise; bets 10, 20, 50, 100 give 50. Choosing a bet above it resets the count.
    /// </summary>
    public void bettingTipCheck(decimal selection)
    {
        decimal lowBetThreshold = Economy.getBetCount() > 2 ? Economy.getBet(2) : Economy.getBet(0);
        if (selection > lowBetThreshold)
        {
            lowBetCount = 0;
        }
    }

    /// <summary>
    /// Counts each bet at or below the same threshold. The count keeps growing until
    /// bettingTipCheck sees a higher selection.
    /// </summary>
    public void bettingTipSpinTracker(decimal betValue)
    {
        decimal lowBetThreshold = Economy.getBetCount() > 2 ? Economy.getBet(2) : Economy.getBet(0);
        if (betValue <= lowBetThreshold)
        {
            lowBetCount++;
        }
    }

    /// <summary>
    /// Queues the max-bet tutorial after ten or more low bets, at most once while the static flag
    /// stays set, and never in THE_GREAT_ESCAPE.
    /// </summary>
    public void showBettingTip()
    {

        if (!bettingTipShownThisSession && lowBetCount >= 10 && SlotsApp.game != GlobalGameNames.GameNames.THE_GREAT_ESCAPE)
        {
            MonoSingleton<UITutorialManager>.Instance.QueWindow(UITutorialManager.E_TYPE.MAXBET);
            bettingTipShownThisSession = true;
        }
    }
    #endregion

    public void OnQuitGamePressed()
    {
        Application.Quit();
    }

    public void InvokeCloseCreditsPrompt(float waitSeconds)
    {
        // Cancelling first means a repeated call restarts the timer instead of scheduling several
        // closes.
        CancelInvoke("CloseLowCreditsPrompt");
        Invoke("CloseLowCreditsPrompt", waitSeconds);
    }

    void CloseLowCreditsPrompt()
    {
        ShowLowCreditsPrompt(false);
    }

    /// <summary>
    /// A running game event forces the prompt hidden even when show is true; without an assigned
    /// prompt, nothing happens.
    /// </summary>
    public void ShowLowCreditsPrompt(bool show = true)
    {
        if (lowCreditsSlideDownPrompt != null)
        {
            if (this.slotsEngine.currentGameEvent != null)
            {
                show = false;
            }
            NGUITools.SetActive(lowCreditsSlideDownPrompt, show);
        }
    }

    /// <summary>
    /// Returns true only on the call that first shows the prompt, which needs credits below the
    /// play price of the top bet; for example, 3000 credits against a 5000 price. Later calls hide
    /// the prompt if it is still active and return false.
    /// </summary>
    public bool ShowNotCreditsMaxBetPrompt()
    {
        if (notCreditsMaxBetPrompt != null)
        {
            if (!notCreditsMaxBetPromptAppeared && App.Player.credits < slotsEngine.machine.PlayPriceForBetLevel(Economy.getBet(Economy.getBetCount() - 1)))
            {
                //Show the My cred is not enough to support max bet prompt if my credit amount is less than Max bet 
                notCreditsMaxBetPromptAppeared = true;
                NGUITools.SetActive(notCreditsMaxBetPrompt, true);
                return true;
            }
            else if (notCreditsMaxBetPrompt.activeSelf)
            {
                NGUITools.SetActive(notCreditsMaxBetPrompt, false);
            }
        }

        return false;
    }

    public void OnPlayerCreditsCountingUp() { }

    /// <summary>
    /// Does nothing unless the DOUBLE UP feature exists and is unlocked for in-game use. Each show
    /// raises the global offer count, even when the button was already visible.
    /// </summary>
    public void ToggleDoubleUpButton(bool show)
    {
        if (!FeatureLocker.FeatureExists("DOUBLE UP") || !FeatureLocker.IsFeatureUnlocked("DOUBLE UP", FeatureLocker.LockPoints.DOUBLE_UP_INGAME))
        {
            return;
        }
        
        if (doubleUpButton)
        {
            NGUITools.SetActiveSelf(doubleUpButton, show);
            if (show)
            {
                DoubleUpManager.timesOfferedDoubleUp++;
            }
        }
    }

    #region Setup and Checks

    private void OnServerSync(Notification notification)
    {
    }//end OnServerSync()

    /// <summary>
    /// Editor-only scene checks that log problems rather than throwing. They report no
    /// MainCamera-tagged object, or several of them with one hierarchy line each, and a missing
    /// LevelManager.
    /// </summary>
    private void CheckGameUISetup()
    {
        GameObject[] playerViewTries = GameObject.FindGameObjectsWithTag("PlayerCreditsStatView");

        GameObject[] mainCams = GameObject.FindGameObjectsWithTag("MainCamera");
        if (mainCams.Length == 0)
        {
            D.LogClientError("NA", "default", this, "No camera tagged 'MainCamera' in scene? There should be at least one.");
        }
        else if (mainCams.Length > 1)
        {
            D.LogClientError("NA", "default", this,
                mainCams.Length, " GameObjects tagged 'MainCamera'. There should only be one in the scene.");
            for (int i = 0; i < mainCams.Length; i++)
            {
                D.LogClientError("NA", "default", this,
                    "'MainCamera' #",
                    i + 1,
                    ": ",
                    NGUITools.GetHierarchy(mainCams[i].gameObject));
            }
        }

        if (LevelManager.Instance == null)
        {
            D.LogClientError("NA", "default", this, "No level manager");
        }
    }


    public void ToggleGiftIndicator(bool b)
    {
        if (SecretGiftIndicator.Instance)
            NGUITools.SetActive(SecretGiftIndicator.Instance.gameObject, b);
    }

    private void CancelAutoSpinButton()
    {
        if (ButtonAutoSpin.Instance)
        {
            ButtonAutoSpin.Instance.CancelAutoSpin();
        }
    }

    /// <summary>
    /// Replaces inspector references with the scene's PlayerExperienceBar fields and, when a
    /// TransformPositionManager exists, with the objects it holds under these names. Without the
    /// manager, the inspector values for the prompts, the bonus counter and the double-up button
    /// remain.
    /// </summary>
    private void AssignProperties()
    {
        playerExpBar = FindObjectOfType<PlayerExperienceBar>();

        if (playerExpBar)
        {
            levelLabel = playerExpBar.levelLabel;
            expLabel = playerExpBar.percentLabel;
            expSlider = playerExpBar.slider;
            expSliderEffect = playerExpBar.sliderEffect;
            nextLevelLabel = playerExpBar.expUntilNextLevelLabel;
        }

        // View is not in prefab
        if (TransformPositionManager.Instance == null)
            return;
        
        lowCreditsSlideDownPrompt = TransformPositionManager.Instance.GetGameObject("LowCredits_TopUp_SlideDown");
        notCreditsMaxBetPrompt = TransformPositionManager.Instance.GetGameObject("Credits_MaxBet_SlideUp");
        scoreParticle = TransformPositionManager.Instance.GetTransformComponent<ParticleSystem>("Score_Highlight_Particle");
        effectObjectBetExp = TransformPositionManager.Instance.GetGameObject("Experience_Flying_Star");
        bonusSpinCount = TransformPositionManager.Instance.GetGameObject("BonusSpinsCount");
        bonusSpinsRemainingLabel = TransformPositionManager.Instance.GetTransformComponent<UILabel>("Label_BonusSpinsLeft");
        doubleUpButton = TransformPositionManager.Instance.GetGameObject("Button_DoubleUp");
    }//end AssignProperties()

    #endregion Setup and Checks
    #endregion Monobehaviours
}//end GameControlUI
