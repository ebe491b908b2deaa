/*
 * Runs the on-screen reels of a slot machine scene and walks each spin through its display states.
 * At Start it builds one Reel per machine reel inside a grid, loads the per-machine effect
 * handlers, and then, over several frames, records symbol positions, lines and win boxes. The
 * win-box completion callback marks the manager initialized. A spin runs from the engine's
 * spin-start notification through wind-up, spin and stop; reels report back through
 * OnReelsFinishedWindUp, OnReelsStopping and ReelChangedSpinningState, and the last stop reports
 * to SlotsEngine. The engine's postspin notification runs per-machine animations before handing
 * control back, and the spin-ended handler shows wins, win effects and bonus transitions. The
 * shared state is spinState, the reelsSpinning and reelsWindingUp counters, spinCancelled, and the
 * typed machine references that Start fills in only for the matching machine type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MatchVariation;
using Wellezo.Core.Util;

/// <summary>
/// Reels manager.
/// 
/// Since the Reels system is completely modular now, where each
/// level can have a variety of number of reels and rows, this script
/// must account for that as well.
/// </summary>
public class ReelsManager : MonoSingleton<ReelsManager>
{
    #region Fields

    #region SlotsEngine
    /// <summary>
    /// Cached in Awake from SlotsEngine.Instance; every machine-type check and symbol query in this
    /// class goes through slotsEngine.machine.
    /// </summary>
    private SlotsEngine slotsEngine;

    /// <summary>
    /// Typed views of the current machine. Start assigns each one only when the machine type
    /// matches, so for any other machine it stays null. Later null checks such as beeMachine !=
    /// null or catapultMachine != null double as machine-type tests.
    /// </summary>
    private BeesSlotMachine beeMachine;
    private CatapultSlotMachine catapultMachine;

    /// <summary>
    /// goldenDragonMachine being non-null is also used as a Golden Dragon test, in
    /// DoStandardLineWinEffects and PlayCoinStackAnimation.
    /// </summary>
    private GoldenDragonSlotMachine goldenDragonMachine;
    private ChickenSlotMachine chickenMachine;
    private FortunateWheelSlotMachine fortunateWheelmachine;

    /// <summary>
    /// Casino and CasinoDeluxe machines get both casts. The as operator gives null for a type the
    /// object is not, so the streak code reads casinoMachine when it is non-null and otherwise
    /// casinoDeluxeMachine.
    /// </summary>
    private CasinoDeluxeSlotMachine casinoDeluxeMachine;
    private CasinoSlotMachine casinoMachine;
    /// <summary>
    /// Fetched in Start for FortunateWheel machines only. PostspinAnims shows it when the spin hit
    /// a minigame credit value.
    /// </summary>
    private FortunateWheelPopup fortunateWheelPopup;

    /// <summary>
    /// Read in PlayAfterBigWinEffects to skip coin stacks when an Atlantis payout equals its
    /// free-spin extra bonus.
    /// </summary>
    private AtlantisSlotMachine atlantisCityMachine;
    private ThunderBuffaloSlotMachine thunderBuffaloMachine;
    private BlazingFactorySlotMachine blazingFactoryMachine;

    /// <summary>
    /// Taken in Start from the first Camera found on this object or its parents; a client error is
    /// logged when none is found.
    /// </summary>
    [HideInInspector]
    public Camera reelsCamera;

    public bool debugLog = false;
    //for keeping track of current spin state
    SpinState spinState;
    #endregion
    #region Spinning...

    /// <summary>
    /// Rebuilt in CreateReels with one entry per machine reel. The array index is the reel number,
    /// which is also the column used in every symbol lookup.
    /// </summary>
    [HideInInspector]
    public Reel[] reels;
    /// <summary>
    /// Prefab for every machine type except TheFruit, which uses the fruit reel-set prefab below.
    /// </summary>
    [SerializeField]
    private Reel reelDisplayPrefab;

    [SerializeField]
    private Reel reelDisplayPrefab_FruitReelSet;

    /// <summary>
    /// Parent of the reels grid; Fade tweens its alpha.
    /// </summary>
    [SerializeField]
    private UIPanel symbolsPanel;

    /// <summary>
    /// Created under symbolsPanel by CreateReels when it is not already assigned.
    /// </summary>
    [HideInInspector]
    public UIGrid reelsGrid;
    /// <summary>
    /// Effect root used to load effects on demand in Start, and to play nudge, streak-burst and
    /// flaming-border effects during spins.
    /// </summary>
    public ReelFX.ReelFXRoot reelFX;
    /// <summary>
    /// Set when the spin button is pressed during wind-up. Update turns it into a stop once the
    /// state reaches Spin, and AllReelsHaveStopped clears it.
    /// </summary>
    bool stopQueued;

    /// <summary>
    /// Supplies spinTime, spinTimeIncrement and the random increment arrays that DoSpinStart uses
    /// to stagger reel stop times.
    /// </summary>
    [SerializeField]
    private ReelAnimationConfiguration animConfig;
    public ReelAnimationConfiguration AnimConfig { get { return animConfig; } }

    /// <summary>
    /// Number of reels currently reporting motion through ReelChangedSpinningState. Dropping to
    /// zero is the signal that all reels have stopped.
    /// </summary>
    private int reelsSpinning = 0;
    public int ReelsSpinning { get { return reelsSpinning; } }

    /// <summary>
    /// Incremented for each reel DoSpinStart spins. Each reel's wind-up callback decrements it, and
    /// the state moves to Spin when it reaches zero.
    /// </summary>
    private int reelsWindingUp = 0;
    public int ReelsWindingUp { get { return reelsWindingUp; } }

    /// <summary>
    /// Set true only in OnWinboxCreationComplete, after reels, symbol positions, lines and win
    /// boxes all exist.
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Becomes true when every reel reports spinning. It is reset to false at the start of the
    /// spin-ended handling.
    /// </summary>
    public bool isPreHighlighting = false;

    [Tooltip("The symbol sprite prefab that is used to display the reel item motion blur, uses sprite names that match the reel data + BLUR")]
    public UISprite motionBlurSymbolPrefab;

    [Tooltip("A ReelSymbol prefab that is used to display the reel items, uses sprite names that match the reel data")]
    public ReelSymbol reelSymbolPrefab;

    [Tooltip("(Optional) The actual reel background, usually a big gradient background sprite that is behind all the reels.")]
    public UIPanel reelsBGPanel;

    [Tooltip("The panel that all the highlight effects are under")]
    public UIPanel highlightersPanel;

    public AudioClip[] spinLoopsSounds;

    /// <summary>
    /// Makes StopButtonPressed act only once per spin. DoSpinStart clears it; while set, several
    /// postspin and spin-end waits are skipped or shortened.
    /// </summary>
    [HideInInspector]
    public bool spinCancelled;

    #endregion
    #endregion
    #region Characters

    //character animation stuff
    int currentPattern;

    // Expanding Reel Symbol objects
    [SerializeField]
    private ExpandingWildHandler expandingWildHandlerPrefab;

    [SerializeField]
    private ExpandingColumnHandler expandingColumnPrefab;

    [SerializeField]
    private ExpandingRowHandler expandingRowHanderPrefab;

    [SerializeField]
    private MeltyReelEffectHandler meltyReelEffecHandlerPrefab;

    [SerializeField]
    private BlackholeEffectHandler blackholeEffectHandlerPrefab;

    [SerializeField]
    private CatapultReelEffectHandler catapultReelEffectHandlerPrefab;

    // Expanding Wilds
    private ExpandingWildHandler expandingWildHandler;

    private ExpandingColumnHandler expandingColumnHandler;

    private ExpandingRowHandler expandingRowHandler;

    private MeltyReelEffectHandler meltyReelEffectHandler;

    private BlackholeEffectHandler blackholeEffectHandler;

    private CatapultReelEffectHandler catapultReelEffectHandler;
    #endregion
    #region Big Win Effect

    private TheFruitSlotMachine theFruitSlotMachine;
    private TheFruitAllPayoutEffect theFruitAllPayoutEffect;
    private BigWinEffect bigWinEffect;
    private BigWinMaxBetUI bigWinEffectMaxBetUI;
    private FiveOfAKind fiveOfAKind;

    [HideInInspector]
    public GUISkin debugUI;
    /// <summary>
    /// Count of locked symbols seen by the previous LockSymbols call. The lock sound plays only
    /// when the new count is higher.
    /// </summary>
    int lockedSymbolsCount;

    /// <summary>
    /// payout and bet are snapshots taken at the start of OnSlotsEngine_SpinEnded. PlayWinEffects
    /// and its helpers use them for sound tiers and the saved best big win.
    /// </summary>
    private decimal payout;
    private decimal bet;
    /// <summary>
    /// Big-win amount offered to the multiplier wheel. HandleMultiplierSpun replaces it with the
    /// spun reward, and HandleMultiplierClosed credits it.
    /// </summary>
    private decimal payoutForMW;
    /// <summary>
    /// Keeps several symbols flashing in the same moment from each playing the flashing sound.
    /// </summary>
    private bool flashingSoundPlayed;

    [HideInInspector]
    public bool debugReelDisplay;
    #endregion
    #region Reel Spin Effects

    [HideInInspector]
    public string DebugInfo = "";

    [HideInInspector]
    public SpinStyle spinStyle = SpinStyle.Staggered;

    [SerializeField]
    [Tooltip("When to allow stopping after a spin has started")]
    private float allowStopAfterTime = 0.2f;

    public float spinLoopVolume = 1f;
    public float spinLoopsfadeOutTime = 0.25f;

    /// <summary>
    /// Display states of one spin: Idle, then Windup, Spin, EndOfSpin and back to Idle. A nudging
    /// spin moves from Windup to Nudging instead. NotSpinning shares Idle's value, so the two
    /// always compare equal.
    /// </summary>
    public enum SpinState
    {
        Idle,
        Windup,
        Spin,
        EndOfSpin,
        Nudging,
        NotSpinning = Idle
    }

    /// <summary>
    /// Constant alias of SpinState.Idle for code that refers to the idle state through State.IDLE.
    /// </summary>
    public static class State { public const SpinState IDLE = SpinState.Idle; }

    public enum SpinStyle
    {
        Classic,
        Staggered
    }

    /// <summary>
    /// One direction value per reel, passed as is to Reel.SetSpinDirection. SetSpinDirections reads
    /// pattern[i] for every reel, so a pattern needs at least numberOfReels entries.
    /// </summary>
    [System.Serializable]
    public class SpinDirectionPattern
    {
        public int[] pattern = { 1, 1, 1, 1, 1 };
    }
    #endregion
    #region Sound

    /// <summary>
    /// Seconds before WinPost is invoked for a win that is not cancelled, and on the big-win path
    /// when no big-win window is shown.
    /// </summary>
    private float winDelay = 1.3f;

    /// <summary>
    /// Starts at -1 so that the first increment in PlaySpinSound selects clip 0.
    /// </summary>
    private int currentSpinLoopSoundIndex = -1;

    #endregion
    #region Characters and Logo Stuff

    /// <summary>
    /// Pattern lists cycled by SetSpinDirections: the normal list for non-free spins and the
    /// freespin list for FREESPIN spins. Both share the currentPattern index.
    /// </summary>
    public SpinDirectionPattern[] spinDirectionsNormal = new SpinDirectionPattern[2];
    public SpinDirectionPattern[] spinDirectionsFreespin = new SpinDirectionPattern[4];

    #endregion


    float afterSpinBeforeHighlightsWaitMin = 0.25f;
    float afterSpinBeforeHighlightsWaitMax = 0.75f;
    float afterHighlightWaitMin = 0.5f;
    float afterHighlightWaitMax = 0.1f;

    #region Awake and Start

    /// <summary>
    /// Registers with the NotificationCenter for the engine's three spin messages; the handler
    /// methods below carry the same names as the notifications.
    /// </summary>
    void Awake()
    {
        // Cached in Awake so that Start and the notification handlers can use it.
        slotsEngine = SlotsEngine.Instance;

        NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_SpinStarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_Postspin");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_SpinEnded");
    }

    // Use this for initialization
	void Start()
    {
        reelsCamera = GetComponentInParent<Camera>();

        if (!reelsCamera)
        {
            D.LogClientError("Did not find reels camera", LogTags.DEFAULT);
        }

        // Level default. It is toggled when a free-spin feature triggers and restored when free
        // spins end.
        spinStyle = LevelManager.CurrentLevel.spinStyle;

        // Assigned before the reels and win boxes are created, so the callback is in place by the
        // time win-box creation finishes.
        WinBoxes.Instance.onCreationComplete = OnWinboxCreationComplete;

        // Builds the reels, then starts the coroutine that sets up positions, lines and win boxes.
        CreateReels();

        // The checks below are independent. Each caches the typed machine and, where needed, loads
        // that machine's reel effect and adds its handler as a child of this object.
        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.GoldenDragon)
        {
            goldenDragonMachine = slotsEngine.machine as GoldenDragonSlotMachine;
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.Chicken)
        {
            chickenMachine = slotsEngine.machine as ChickenSlotMachine;
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.FortunateWheel)
        {
            fortunateWheelmachine = slotsEngine.machine as FortunateWheelSlotMachine;
            this.fortunateWheelPopup = ConnectionlessPopupManager.GetWindow<FortunateWheelPopup>();

        }

        // Starburst and WomanDeluxe use expanding wilds; the HEAVEN game loads its own themed
        // variant of the effect.
        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.Starburst
            || SlotsEngine.Instance.machine.type == SlotMachine.MachineType.WomanDeluxe)
        {
            // Check if we are on the Heaven Theme and Load the respective Sprites
            if (SlotsApp.game == GlobalGameNames.GameNames.HEAVEN)
            {
                reelFX.LoadOnDemand("ExpandingSymbolEffect (ReelFX) - Heaven");
            }
            else
            {
                reelFX.LoadOnDemand("ExpandingSymbolEffect (ReelFX)");
            }

            // NGUITools.AddChild instantiates the prefab under this object; the handler component
            // is then taken from the new instance.
            GameObject wildHandlerObj = NGUITools.AddChild(gameObject, expandingWildHandlerPrefab.gameObject);
            expandingWildHandler = wildHandlerObj.GetComponent<ExpandingWildHandler>();
        }

        // Machines that can nudge load the nudge effect, which HighlightNudge plays on each nudged
        // reel.
        if (slotsEngine.machine.type == SlotMachine.MachineType.SuperWoman
            || slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe
            || slotsEngine.machine.type == SlotMachine.MachineType.DoubleDiamond)
        {
            reelFX.LoadOnDemand("Nudge (ReelFX)");
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.Pits)
        {
            reelFX.LoadOnDemand("ExpandingRowEffect (ReelFX)");
            GameObject expandingObj = NGUITools.AddChild(gameObject, expandingRowHanderPrefab.gameObject);
            expandingRowHandler = expandingObj.GetComponent<ExpandingRowHandler>();
        }

        // Both casino machine types share the expanding column effect and handler used for winning
        // streaks.
        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.CasinoDeluxe
            || SlotsEngine.Instance.machine.type == SlotMachine.MachineType.Casino)
        {
            casinoMachine = slotsEngine.machine as CasinoSlotMachine;
            casinoDeluxeMachine = slotsEngine.machine as CasinoDeluxeSlotMachine;

            reelFX.LoadOnDemand("ExpandingColumnEffect (ReelFX)");
            GameObject columnObj = NGUITools.AddChild(gameObject, expandingColumnPrefab.gameObject);
            expandingColumnHandler = columnObj.GetComponent<ExpandingColumnHandler>();
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.MeltyReels)
        {
            reelFX.LoadOnDemand("MeltySymbolEffects (ReelFX)");
            GameObject meltyObj = NGUITools.AddChild(gameObject, meltyReelEffecHandlerPrefab.gameObject);
            meltyReelEffectHandler = meltyObj.GetComponent<MeltyReelEffectHandler>();
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.Bees)
        {
            beeMachine = slotsEngine.machine as BeesSlotMachine;

            reelFX.LoadOnDemand("BlackholeEffect (ReelFX)");
            GameObject blackholeObj = NGUITools.AddChild(gameObject, blackholeEffectHandlerPrefab.gameObject);
            blackholeEffectHandler = blackholeObj.GetComponent<BlackholeEffectHandler>();
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.Catapult)
        {
            catapultMachine = slotsEngine.machine as CatapultSlotMachine;

            reelFX.LoadOnDemand("CatapultReelEffect (ReelFX)");
            GameObject catapultObj = NGUITools.AddChild(gameObject, catapultReelEffectHandlerPrefab.gameObject);
            catapultReelEffectHandler = catapultObj.GetComponent<CatapultReelEffectHandler>();
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.AtlantisCity)
        {
            atlantisCityMachine = slotsEngine.machine as AtlantisSlotMachine;
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.ThunderBuffalo)
        {
            thunderBuffaloMachine = slotsEngine.machine as ThunderBuffaloSlotMachine;
        }

        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.TheFruit)
        {
            theFruitSlotMachine = slotsEngine.machine as TheFruitSlotMachine;
            theFruitAllPayoutEffect = ConnectionlessPopupManager.GetWindow<TheFruitAllPayoutEffect>();
        }

        // BlazingFactory loads effects per configured feature: LibertyFreespins adds an expanding
        // wild handler, and ChanceNudge loads the nudge effect.
        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.BlazingFactory)
        {
            for (int i = 0; i < slotsEngine.factory.blazingFeatures.Count; i++)
            {
                switch (SlotsEngine.Instance.factory.blazingFeatures[i].type())
                {
                    case BlazingFeatureType.LibertyFreespins:
                        reelFX.LoadOnDemand("ExpandingSymbolEffect (ReelFX)");
                        GameObject wildHandlerObj = NGUITools.AddChild(gameObject, expandingWildHandlerPrefab.gameObject);
                        expandingWildHandler = wildHandlerObj.GetComponent<ExpandingWildHandler>();
                        break;
                    case BlazingFeatureType.ChanceNudge:
                        reelFX.LoadOnDemand("Nudge (ReelFX)");
                        break;
                }
            }
        }

        // Replaces the inspector spin-loop clips with the level's sound set when one exists.
        LoadCustomReelSounds(LevelManager.CurrentLevel.soundSet);
    }

    /// <summary>
    /// Called once win boxes exist. It marks the reels initialized and announces it, and starts a
    /// spin automatically after 0.8 s when the next token is NORMAL.
    /// </summary>
    void OnWinboxCreationComplete()
    {
        IsInitialized = true;
        NotificationCenter.DefaultCenter.PostNotification(this, "OnReelsInitialized");
        if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL)
        {
            // Invoke calls SpinButtonPressed by name after the delay, so it takes the same path as
            // a real button press.
            Invoke("SpinButtonPressed", 0.8f);
        }

        debugUI = Resources.Load("game/DebugUI", typeof (GUISkin)) as GUISkin;

        // Popup windows are looked up a frame later and spread across frames by CacheWindows.
        StartCoroutine(CacheWindows());
    }

    /// <summary>
    /// Looks up the big-win, max-bet and five-of-a-kind windows one frame apart. A missing window
    /// is only logged; PlayWinEffects and PlayBigWinEffects fetch again when their cached reference
    /// is null.
    /// </summary>
    IEnumerator CacheWindows()
    {
        yield return null;
        bigWinEffect = ConnectionlessPopupManager.GetWindow<BigWinEffect>();
        if (!bigWinEffect)
        {
            D.LogClientError("Did not find Big Win Effect under connectionless popup maanager", LogTags.DEFAULT);
        }

        yield return null;
        this.bigWinEffectMaxBetUI = ConnectionlessPopupManager.GetWindow<BigWinMaxBetUI>();
        if (!bigWinEffectMaxBetUI)
        {
            D.LogClientError("Did not find Big Win Effect Max Bet UI under connectionless popup maanager", LogTags.DEFAULT);
        }

        yield return null;
        fiveOfAKind = ConnectionlessPopupManager.GetWindow<FiveOfAKind>();
        if (!fiveOfAKind)
        {
            D.LogClientError("Did not find Five of a Kind under connectionless popup maanager", LogTags.DEFAULT);
        }
    }

    #endregion
    #region Input

    /// <summary>
    /// Reels tick
    /// </summary>
    void Update()
    {
        // Handles a stop queued during wind-up. It acts only once the state is Spin; in other
        // states the flag stays set until AllReelsHaveStopped clears it.
        if (stopQueued)
        {
            switch (spinState)
            {
                case SpinState.Spin:
                    StopButtonPressed();
                    break;
            }
        }
    }

    #endregion

    #region Reel Creation and Setup

    /// <summary>
    /// Destroy and create new reels based on the Slot machine settings: rows, reels, lines.
    /// </summary>
    void CreateReels()
    {
        // create a container for the reels if there isn't one set up
        if (!reelsGrid)
        {
            // The container is added under symbolsPanel and named so it can be found in the
            // hierarchy.
            GameObject container = NGUITools.AddChild(symbolsPanel.gameObject);
            container.name = "Reels (UIGrid)";
            reelsGrid = container.AddComponent<UIGrid>();
        }

        // The grid is configured before the reels are added so that Reposition below uses the
        // right cell sizes.
        SetUpGridForReels(reelsGrid);

        // purge our container
        while (reelsGrid.transform.childCount > 0)
        {
            // Removes any reels left in the grid so that only the ones created below remain.
            NGUITools.Destroy(reelsGrid.transform.GetChild(0));
        }

        // create an array of reels
        reels = new Reel[SlotsEngine.Instance.machine.numberOfReels];

        for (int i = 0; i < SlotsEngine.Instance.machine.numberOfReels; i++)
        {
            // TheFruit uses its own reel-set prefab; every other machine uses the standard reel
            // prefab.
            GameObject reelObj = NGUITools.AddChild(
                reelsGrid.gameObject, 
                slotsEngine.machine.type == SlotMachine.MachineType.TheFruit ? reelDisplayPrefab_FruitReelSet.gameObject : reelDisplayPrefab.gameObject);
            Reel reelScript = reelObj.GetComponent<Reel>();

            if (reelScript == null)
            {
                D.LogClientError("NA", LogTags.DEFAULT, null, "Did not get Reel", this.gameObject);
            }

            // Each reel object is named after its index, and the Reel learns its number before
            // Init runs.
            reelObj.name = "reel" + i;
            reels[i] = reelScript;
            reels[i].reelNumber = i;
            reels[i].Init();
        }

        // position and size the reels
        reelsGrid.Reposition();

        // The remaining setup needs the laid-out positions, so it runs as a coroutine that waits
        // frames between steps.
        StartCoroutine(CreateLinesAndWinboxes());
    }

    /// <summary>
    /// Configures the reels grid. Standard machines get a single non-wrapping row. TheFruit wraps
    /// every 3 reels with a 235-unit cell height and a fixed local offset. Cell width always comes
    /// from the level's column width.
    /// </summary>
    public void SetUpGridForReels( UIGrid uigrid )
    {
        if (slotsEngine.machine.type != SlotMachine.MachineType.TheFruit)
        {
            // a non-wrapping grid containing the reels
            uigrid.maxPerLine = 0;
            uigrid.cellHeight = 1.5f;
        }
        else
        {
            uigrid.maxPerLine = 3;
            uigrid.cellHeight = 235;
            uigrid.transform.localPosition = new Vector3(2f,227f,0f);
        }
        uigrid.cellWidth = this.GetReelsGridWidth();
        uigrid.center = UIGrid.Center.Horizontal;
        uigrid.sorted = true;
    }

    /// <summary>
    /// Creates the lines
    /// </summary>
    /// <returns>IEnumerator.</returns>
    IEnumerator CreateLinesAndWinboxes()
    {
        // Waits one frame so that the grid layout is applied before any positions are read.
        yield return null;

        // Sharknado lowers reels into a staggered shape: reels 1 and 3 sit 96 units down, and
        // reels 0 and 4 sit 192 units down.
        if (slotsEngine.machine.type == SlotMachine.MachineType.Sharknado)
        {
            for (int i = 0; i < SlotsEngine.Instance.machine.numberOfReels; i++)
            {
                if (i == 1 || i == 3 )
                {
                    reels[i].transform.localPosition = 
                        new Vector3( reels[i].transform.localPosition.x, -96, reels[i].transform.localPosition.z );
                }

                if (i == 0 || i == 4)
                {
                    reels[i].transform.localPosition = 
                        new Vector3(reels[i].transform.localPosition.x, 2*-96, reels[i].transform.localPosition.z);
                }
            }
        }

        yield return null;
        
        // The position table has two more rows than the visible rows. For a 5-reel, 3-row machine
        // that is 5 × 5 = 25 positions, and with one frame waited per position the fill takes
        // about 25 frames.
        SymbolPositionManager.Instance.Init(SlotsEngine.Instance.machine.numberOfReels, SlotsEngine.Instance.machine.numberOfRows+2);
        for (int column = 0; column < SlotsEngine.Instance.machine.numberOfReels; column++)
        {
            for (int row = 0; row < SlotsEngine.Instance.machine.numberOfRows + 2; row++)
            {
                
                yield return null;

                // Stores the world position of each strip symbol so that other components can
                // place effects at reel and row coordinates.
                Vector3 pos = reels[column].GetSymbolStrip().GetSymbolByIndex(row).transform.position;
                SymbolPositionManager.Instance.SetItem(column, row, pos);
            }
        }

        yield return null;
        
        // Lines are initialized only after every symbol position is recorded.
        LinesManager.Instance.Init();

        yield return null;

        // Win-box creation runs as its own coroutine and finishes through
        // OnWinboxCreationComplete.
        StartCoroutine(WinBoxes.Instance.CreateWinBoxes());

        yield return null;
        // Fades the reels, highlighters and lines in over half a second once setup is done.
        Fade( true, 0.5f );
    }

    #endregion

    #region Game Actions

    /// <summary>
    /// Event function from SpinButton, to either normally spin or stop the reels.
    /// </summary>
    public void SpinButtonPressed()
    {
        // Dispatches on the current state. Idle asks the engine for a spin, using the event
        // variant when a game event is active. Windup queues a stop for Update, and Spin or
        // EndOfSpin stop at once. Nudging does nothing.
        if (spinState == SpinState.Idle)
        {
            if (slotsEngine.currentGameEvent == null)
            {
                slotsEngine.PlayerPressSpinButton();
            }
            else
            {
                slotsEngine.PlayerPressEventSpinButton();
            }
        }
        else if (spinState == SpinState.Windup)
        {
            stopQueued = true;
        }
        else if (spinState == SpinState.Spin || spinState == SpinState.EndOfSpin)
        {
            StopButtonPressed();
        }
    }

    /// <summary>
    /// Event function from SpinButton that Tells all reels to stop spinning.
    /// </summary>
    public void StopButtonPressed()
    {
        // Stops are ignored during autospin, and ignored a second time within the same spin.
        if (slotsEngine.HasState(SlotsEngine.State.AUTOSPIN))
        {
            return;
        }

        if (spinCancelled)
        {
            return;
        }

        // Set before the reels are told to stop, so further presses in this spin return early.
        spinCancelled = true;

        StopSpinSound();

        for (var i = 0; i < reels.Length; i++)
        {
            reels[i].Stop();
        }
    }

    /// <summary>
    /// Resets per-machine effects ahead of a respin: it hides expanding wilds on Starburst or
    /// BlazingFactory, frees melted symbols on MeltyReels when a free-spin retry is pending, and
    /// refreshes the catapult cannon state.
    /// </summary>
    public void ClearUIForRespin()
    {
        if (expandingWildHandler != null
            && (slotsEngine.machine.type == SlotMachine.MachineType.Starburst
            || slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory))
        {
            expandingWildHandler.HideAll();
        }

        if (slotsEngine.machine.freespinRetryCount > 0 && slotsEngine.machine.type == SlotMachine.MachineType.MeltyReels)
        {
            meltyReelEffectHandler.ForceFreeAllSymbols();
        }

        if (slotsEngine.machine.type == SlotMachine.MachineType.Catapult && catapultMachine != null)
        {
            this.catapultReelEffectHandler.SetState(this.catapultMachine.cannonSets);
        }
    }

    #endregion

    #region Spinning

    /// <summary>
    /// Engine notification handler; the actual spin setup is in DoSpinStart.
    /// </summary>
    public void OnSlotsEngine_SpinStarted(Notification notifications)
    {
        DoSpinStart();
    }

    /// <summary>
    /// Prepares and starts one spin. It resets state and previous win visuals, re-applies symbol
    /// locks, runs machine-specific wind-up visuals, sets directions and stop times, then spins or
    /// nudges every unlocked reel.
    /// </summary>
    void DoSpinStart()
    {
        // The state changes before the reels move, so a button press during setup queues a stop
        // rather than starting another spin.
        ChangeSpinState(SpinState.Windup);
        spinCancelled = false;

        ClearPreviousWinAnims();

        // Re-locks the symbols the machine marks as locked, without the lock effect. The lock
        // sound can still play if the locked count grew.
        LockSymbols(false);

        // Refreshes the top sprite of every locked position to the machine's current symbol.
        RefreshLockedTopSymbols();

        DoWindUpSpecialAnimations();

        SetSpinDirections();

        if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            FreeSpinUI.Instance.UpdateFreeSpinsRemaining();
        }
        
        // Both counters restart at zero; the reel callbacks rebuild them during this spin.
        reelsSpinning = 0;
        reelsWindingUp = 0;

        int nudgedReels = 0;

        CheckExpandingWildsAnim();
        HideExpandingRows();
        HideExpandingFlipColumns();
        HideBeeEffects();

        // Freespin plus minigame symbols. With more than one, later reels use the longer scatter
        // increments to build suspense.
        int numScatters = slotsEngine.machine.numFreespinSymbols + slotsEngine.machine.numMinigameSymbols;
        float timeTotal = 0f;
        float newTime = 0f;
        // Sets stop times. Reels 0 and 1, and every reel in free spins, stop at spinTime +
        // spinTimeIncrement × i. Each later reel adds a random increment to the previous reel's
        // time. Example: spinTime 1 and increment 0.2 give 1.0 and 1.2; random picks of 0.3 and
        // 0.4 then give 1.5 and 1.9.
        for (var i = 0; i < slotsEngine.machine.numberOfReels; i++)
        {
            if (i > 1 && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN) // if each reel is spinning for its own total time
            {
                if (numScatters > 1)
                {
                    newTime = timeTotal + animConfig.scatterSpinTimeIncrements[Random.Range(0, animConfig.scatterSpinTimeIncrements.Length)];
                }
                else
                {
                    newTime = timeTotal + animConfig.normalSpinTimeIncrements[Random.Range(0, animConfig.normalSpinTimeIncrements.Length)];
                }

                timeTotal = newTime;
            }
            else // the reels are spinning based on the time incrementer per reel
            {
                newTime = animConfig.spinTime + (animConfig.spinTimeIncrement * i);
                timeTotal = newTime;
            }

            // spinFinishTime is an absolute time, Time.time plus the offset. spinLongerRow is
            // cleared to -1 for the new spin.
            reels[i].spinLongerRow = -1;
            reels[i].spinFinishTime = Time.time + newTime;
        }

        // Locked reels neither spin nor count toward wind-up. On a nudge spin every unlocked reel
        // nudges by its step count, and the state becomes Nudging instead of waiting for wind-ups.
        for (var i = 0; i < slotsEngine.machine.numberOfReels; i++)
        {
            if (!slotsEngine.machine.reelsLocked[i])
            {
                if (slotsEngine.machine.nudging)
                {
                    nudgedReels++;
                    reels[i].Nudge(slotsEngine.machine.reelNudgeSteps[i]);
                    HighlightNudgeReel();
                    ChangeSpinState(SpinState.Nudging);
                }
                else
                {
                    reels[i].Spin();
                    this.reelsWindingUp++;
                }
            }
        }

        // The sound starts after the reels so that PlaySpinSound sees this spin's nudge and respin
        // flags. The notification then tells listeners that a spin began.
        PlaySpinSound();
        NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinStarted");
    }

    /// <summary>
    /// On Casino and CasinoDeluxe with a winning streak above 1, turns a whole column wild before
    /// the reels move. The streak is read from whichever casino cast is non-null.
    /// </summary>
    public void DoWindUpSpecialAnimations()
    {
        if (slotsEngine.machine.type == SlotMachine.MachineType.CasinoDeluxe
            || slotsEngine.machine.type == SlotMachine.MachineType.Casino)
        {
            var streak = casinoMachine == null ? casinoDeluxeMachine.winningStreak : casinoMachine.winningStreak;
            // With the column grow effect (ContainsWiEx), symbols are swapped on reel numberOfRows
            // − streak + 1, plus 1 more on Casino, and the expanding column shows at numberOfReels
            // − streak. Casino example with 5 reels, 3 rows and a streak of 2: swaps on reel 3 and
            // shows column 3.
            if (expandingColumnHandler.columnGrowEffect[0].ContainsWiEx())
            {
                if ( (casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak > 1) 
                    || (casinoMachine != null && casinoMachine.winningStreak > 1) )
                {
                    for (int j = 0; j < slotsEngine.machine.numberOfRows; j++)
                    {
                        SwapSymbol(slotsEngine.machine.numberOfRows - streak + 1 + (slotsEngine.machine.type == SlotMachine.MachineType.Casino ? 1 : 0), j, SlotMachine.SYMBOL_WILD, true);
                    }

                    expandingColumnHandler.Show(slotsEngine.machine.numberOfReels - streak, true);
                }
            }
            else
            {
                if ((casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak > 1) 
                    || (casinoMachine != null && casinoMachine.winningStreak > 1))
                {
                    // Without the grow effect, the column is numberOfReels − streak; with 5 reels
                    // and a streak of 3 that is reel 2. Every row there becomes wild, with a
                    // particle burst and the streak sound.
                    int reelIdx = slotsEngine.machine.numberOfReels - streak;

                    for (int j = 0; j < slotsEngine.machine.numberOfRows; j++)
                    {
                        SwapSymbol(reelIdx, j, SlotMachine.SYMBOL_WILD, true);
                    }

                    reelFX.Play<ReelFX.ReelFXTypeStreakParticleBurst>(reelIdx);

                    SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.reels.stackStreak);
                }
            }
        }
    }

    /// <summary>
    /// Called by each reel when it has finished its wind up.
    /// 
    /// </summary>
    public void OnReelsFinishedWindUp()
    {
        // The state moves to Spin once every spun reel has finished winding up; a stop queued
        // during wind-up is then carried out by Update.
        reelsWindingUp--;
        if (reelsWindingUp <= 0)
        {
            ChangeSpinState(SpinState.Spin);
        }
    }

    /// <summary>
    /// Called by each reel as soon as they reach the change max speed to stop.
    /// </summary>
    public void OnReelsStopping()
    {
        // Only a Spin state becomes EndOfSpin. Calls from other reels after the first, or during
        // Windup or Nudging, change nothing.
        if (spinState == SpinState.Spin)
        {
            ChangeSpinState(SpinState.EndOfSpin);
        }
    }
    
    /// <summary>
    /// Handles what to happen when all reels have stopped spinning.
    /// When everything has been handled, then the Engine handler is called.
    /// </summary>
    private void AllReelsHaveStopped()
    {
        // A looping spin clip is stopped at once, while a non-looping one fades out over
        // spinLoopsfadeOutTime.
        if (audio.loop)
        {
            StopSpinSound();
        }
        else
        {
            FadeOutReelSound();
        }

        // Clears any queued stop, then reports the stop to the engine, using the event variant
        // when a game event is active.
        stopQueued = false;
        if (slotsEngine.currentGameEvent == null)
        {
            slotsEngine.ReelsStopped();
        }
        else
        {
            slotsEngine.EventReelsStopped();
        }

        SlotsSounds.Instance.reels.StopSpinLongerLoop();

        NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinStateChanged");
    }

    /// <summary>
    /// Called when all reels are finished spinning and the machine is ready for
    /// high speed spinning.
    /// </summary>
    public void OnSlotsEngine_Postspin(Notification notification)
    {
        // Runs the postspin animations as a coroutine; their end calls PostspinComplete.
        StartCoroutine(PostspinAnims());
    }

    /// <summary>
    /// Plays per-machine post-stop animations in a fixed order, several of them waiting before the
    /// next starts. It then marks special symbols for the win cycler, waits for any prize choice,
    /// and finally hands control back to the engine through PostspinComplete.
    /// </summary>
    IEnumerator PostspinAnims()
    {
        if (slotsEngine.machine.type == SlotMachine.MachineType.MysteryStacks2)
        {
            // MysteryStacks2 plays a swap animation on every flipping position; when any flip
            // happened it waits 1 s unless the spin was cancelled.
            MysteryStacks2SlotMachine mystStack2Machine = SlotsEngine.Instance.machine as MysteryStacks2SlotMachine;
            bool hasFlip = false;
            for (int reel = 0; reel < mystStack2Machine.numberOfReels; reel++)
            {
                for (int row = 0; row < mystStack2Machine.numberOfRows; row++)
                {
                    if (mystStack2Machine.flippingSymbols[reel, row] == true)
                    {
                        hasFlip = true;
                        string symbol = mystStack2Machine.GetSymbol(reel, row);
                        WinBoxes.Instance.GetWinBoxHighlighter(reel, row).DoSwapAnimation(symbol);
                    }
                }
            }

            if (hasFlip && !spinCancelled)
            {
                yield return new WaitForSeconds(1f);
            }
        }

        // Golden Dragon feature win: the multiplier shown is minigameCreditValue divided by the
        // bet, so 500 credits on a 25 bet shows 20. Red win boxes labelled as scatters mark the
        // prize rows on the first and last reels.
        if (slotsEngine.machine.type == SlotMachine.MachineType.GoldenDragon && slotsEngine.machine.minigameCreditValue > 0)
        {
            decimal betValue = slotsEngine.machine.PlayPriceForBetLevel(SlotsEngine.betLevelSelection);
            decimal xTimesBet = goldenDragonMachine.minigameCreditValue / betValue;

            GoldenDragonMultiplierMessage.showEffect(xTimesBet);
            
            List<SymbolCoordinates> dragonWin = new List<SymbolCoordinates>();
            dragonWin.Add(new SymbolCoordinates(0, goldenDragonMachine.featurePrizeRowFirstReel));
            dragonWin.Add(new SymbolCoordinates(goldenDragonMachine.numberOfReels - 1, goldenDragonMachine.featurePrizeRowLastReel));

            for (int i = 0; i < dragonWin.Count; i++)
            {
                WinBoxes.Instance.AddWinBox(dragonWin[i].column, dragonWin[i].row, 0, Color.red, true, -1);
                WinBoxes.Instance.GetWinBoxHighlighter(dragonWin[i].column, dragonWin[i].row).SetValue(string.Empty);
                WinBoxes.Instance.GetWinBoxHighlighter(dragonWin[i].column, dragonWin[i].row).SetValue(
                    string.Format("{0}!", Localization.Localize("scatter_upper", "SCATTER")));
                WinBoxes.Instance.GetWinBoxHighlighter(dragonWin[i].column, dragonWin[i].row).ShowLabel();
            }

            if ( LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.specialFeatureWin )
            {
                SlotsSounds.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.specialFeatureWin);
            }

            yield return new WaitForSeconds(GoldenDragonMultiplierMessage.TIME_EFFECT);
        }

        // TheFruit plays a swap animation on row 0 of each reel flagged as a bonus symbol, then
        // waits 1 s if any were found and the spin was not cancelled.
        if (slotsEngine.machine.type == SlotMachine.MachineType.TheFruit)
        {
            bool hasBonus = false;

            for (int reel = 0; reel < theFruitSlotMachine.bonusSymbols.Length; reel++)
            {
                if (theFruitSlotMachine.bonusSymbols[reel])
                {
                    hasBonus = true;
                    WinBoxes.Instance.GetWinBoxHighlighter(reel, 0).DoSwapAnimation(theFruitSlotMachine.GetSymbol(reel, 0));
                }
            }

            if (hasBonus && !spinCancelled)
            {
                yield return new WaitForSeconds(1.0f);
            }
        }

        // Expanding wilds on Starburst and BlazingFactory: each flagged reel expands from its row.
        // After a 0.5 s wait, the reels' next symbol strip sprites are updated.
        if (expandingWildHandler != null)
        {
            // Update Expanding Wilds
            if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst
                || slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
            {
                bool isExpanding = false;
                for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
                {
                    if (slotsEngine.machine.reelsExpanding[reel])
                    {
                        expandingWildHandler.ExpandSymbol(reel, slotsEngine.machine.rowToExpandFrom[reel]);
                        isExpanding = true;
                    }
                }

                if (isExpanding)
                {
                    yield return new WaitForSeconds(0.5f);
                }

                if (slotsEngine.machine.isAnyReelExpanding)
                {
                    for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
                    {
                        if (slotsEngine.machine.reelsExpanding[reel])
                        {
                            reels[reel].UpdateNextSymbolStripSprites();
                        }
                    }
                }
            }
        }

        // BirthdayParty waits, one frame at a time, until the player closes the choice panel, then
        // pauses 0.2 s.
        if ( slotsEngine.machine.freespinFeatureTriggered && slotsEngine.machine.type == SlotMachine.MachineType.BirthdayParty)
        {
            BirthdaySlotMachine birthdayPartyMachine = SlotsEngine.Instance.machine as BirthdaySlotMachine;

            // Show the options panel
            FreeSpinUI.Instance.ShowBirthdayPartyChoice();

            while (FreeSpinUI.Instance.birthdayPartyChoice.gameObject.activeSelf)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.2f);
        }

        // Werewolf hot streak with a locked bet hides the bottom status bar and shows the flaming
        // border. Outside a hot streak, with the bet unlocked and not a BONUS spin, it restores
        // both.
        if (slotsEngine.machine.type == SlotMachine.MachineType.Werewolf
            || slotsEngine.machine.type == SlotMachine.MachineType.Werewolf2)
        {
            WerewolfSlotMachine werewolfMachine = (slotsEngine.machine as WerewolfSlotMachine);
            if (werewolfMachine.hotStreak
                && slotsEngine.betSelectionLocked)
            {
                GameControlUI.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
                reelFX.Play<ReelFX.ReelFXTypeFlamingReelBorder>();
            }
            else
            {
                if (!werewolfMachine.hotStreak
                    && !slotsEngine.betSelectionLocked
                    && slotsEngine.machine.spinType != SlotMachine.SpinType.BONUS)
                {
                    GameControlUI.Instance.ShowStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
                    reelFX.Stop<ReelFX.ReelFXTypeFlamingReelBorder>();
                }
            }
        }

        // Pits ends the respin display when a respin is followed by a NORMAL spin, and expands the
        // dash symbol only on spins that are neither respins nor free spins.
        if (slotsEngine.machine.type == SlotMachine.MachineType.Pits)
        {
            if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL
                && slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN)
            {
                FreeSpinUI.Instance.EndFreeSpin();
            }

            if (slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN
                && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN)
            {
                expandingRowHandler.ExpandDashSymbol();
            }
        }

        // WomanDeluxe free spins refresh the strips of odd-index reels (1, 3, …), which are the
        // reels whose wilds expand in CheckExpandingWildsAnim.
        if (slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe && slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            for (int i = 1; i < slotsEngine.machine.numberOfReels; i += 2)
            {
                reels[i].UpdateNextSymbolStripSprites();
            }
        }

        // MeltyReels sets melted symbols outside free spins, and pauses 1.5 s when a normal spin
        // leads into free spins.
        if (slotsEngine.machine.type == SlotMachine.MachineType.MeltyReels && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN)
        {
            meltyReelEffectHandler.SetMeltedSymbols();

            if (slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL && slotsEngine.machine.NextToken() == SlotMachine.SpinType.FREESPIN)
            {
                yield return new WaitForSeconds(1.5f);
            }
        }

        // Bees: plays the black hole, then a meteor on each bee wild position in column order,
        // each followed by a random pause between 0.1 and 0.6 s.
        if (slotsEngine.machine.type == SlotMachine.MachineType.Bees
            && beeMachine != null
            && beeMachine.beeWildsTriggered)
        {
            blackholeEffectHandler.PlayBlackhole();
            yield return new WaitForSeconds(0.8f);

            for (int column = 0; column < beeMachine.beeWilds.GetLength(0); column++)
            {
                for (int row = 0; row < beeMachine.beeWilds.GetLength(1); row++)
                {
                    if (beeMachine.beeWilds[column, row])
                    {
                        blackholeEffectHandler.PlayMeteor(column, row);

                        yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.6f));
                    }
                }
            }

            yield return new WaitForSeconds(0.5f);
        }

        if (slotsEngine.machine.type == SlotMachine.MachineType.Catapult && catapultMachine != null)
        {
            this.catapultReelEffectHandler.SetState(this.catapultMachine.cannonSets);
        }

        // Fortunate Wheel minigame hit: marks the last reel at the wheel row and opens the wheel
        // popup.
        if (fortunateWheelmachine != null && slotsEngine.machine.minigameHitCreditValue > 0)
        {
            List<SymbolCoordinates> wheelCoords = new List<SymbolCoordinates>();
            wheelCoords.Add(new SymbolCoordinates(slotsEngine.machine.numberOfReels - 1, fortunateWheelmachine.wheelRow));
            ReelWinCycler.Instance.AddWinProperty(wheelCoords, Color.red, false, string.Empty, 0m, true);
            OtherWindowsManager.Instance.ShowWindow(this.fortunateWheelPopup.gameObject);
        }

        // BlazingFactory Respin2x3x4x: on a normal spin that leads into a respin, it shows the ice
        // diamond effect in NORMAL mode and waits 2 s. With feature state 2, it animates the
        // feature position when the shown sprite differs from the machine symbol.
        if (slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
        {
            for (int i = 0; i < slotsEngine.factory.blazingFeatures.Count; i++)
            {
                BlazingFeatureType feature = SlotsEngine.Instance.factory.blazingFeatures[i].type();
                switch (feature)
                {
                    case BlazingFeatureType.Respin2x3x4x:
                        if (SlotsEngine.Instance.factory.spinType == SlotMachine.SpinType.NORMAL
                           && SlotsEngine.Instance.factory.NextToken() == SlotMachine.SpinType.RESPIN)
                        {
                            if (SlotsEngine.Instance.factory.mode == BlazingFactoryMode.NORMAL)
                            {
                                FreeSpinUI.Instance.iceDiamondFreeSpinEffect.ShowEffect();
                            }

                            yield return new WaitForSeconds(2.0f);
                        }

                        BlazingFactorySlotMachine.Respin2x3x4xFeature BFSMR = (BlazingFactorySlotMachine.Respin2x3x4xFeature)SlotsEngine.Instance.factory.blazingFeatures[i];
                        if (BFSMR.featureState == 2)
                        {
                            ReelSymbol reelSymbol = GetSymbolObject(BFSMR.featureReel, BFSMR.featureRow);
                            WinBoxHighlighter winboxHighlighter = WinBoxes.Instance.GetWinBoxHighlighter(BFSMR.featureReel, BFSMR.featureRow);
                            string swappedSymbol = SlotsEngine.Instance.factory.GetSymbol(BFSMR.featureReel, BFSMR.featureRow);
                            if ( reelSymbol.sprite.spriteName != swappedSymbol ) 
                            {
                                winboxHighlighter.DoSwapAnimation(swappedSymbol);
                                yield return new WaitForSeconds(0.5f);
                            }
                        }
                        break;
                }
            }
        }

        // list of coordinates for various special symbols
        List<SymbolCoordinates> scCoords = new List<SymbolCoordinates>();
        List<SymbolCoordinates> boCoords = new List<SymbolCoordinates>();
        List<SymbolCoordinates> mgCoords = new List<SymbolCoordinates>();
        List<SymbolCoordinates> jpCoords = new List<SymbolCoordinates>();

        // Sorts winning scatter positions by symbol: freespin symbols go to boCoords, minigame
        // symbols to mgCoords, and scatter and jackpot symbols both to jpCoords. Any other winning
        // scatter symbol is not collected.
        for (int reel = 0; reel < slotsEngine.machine.scatterWinningSymbols.GetLength(0); reel++)
        {
            for (int pos = 0; pos < slotsEngine.machine.scatterWinningSymbols.GetLength(1); pos++)
            {
                if (slotsEngine.machine.scatterWinningSymbols[reel, pos])
                {
                    if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_FREESPIN)
                    {
                        boCoords.Add(new SymbolCoordinates(reel, pos));
                    }
                    else if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_MINIGAME)
                    {
                        mgCoords.Add(new SymbolCoordinates(reel, pos));
                    }
                    else if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_SCATTER)
                    {
                        jpCoords.Add(new SymbolCoordinates(reel, pos));
                    }
                    else if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_JACKPOT)
                    {
                        jpCoords.Add(new SymbolCoordinates(reel, pos));
                    }
                }
            }
        }

        // Highlight order: minigame symbols in white; freespin symbols in cyan when the feature
        // triggered and magenta otherwise, with a 0.75 s pause after a trigger; then scCoords in
        // white and jackpot and scatter symbols in yellow.
        if (mgCoords.Count > 0)
        {
            ReelWinCycler.Instance.AddWinProperty(mgCoords, Color.white, false, string.Empty, 0m, true);
        }

        if (boCoords.Count > 0)
        {
            ReelWinCycler.Instance.AddWinProperty(boCoords, slotsEngine.machine.freespinFeatureTriggered ? Color.cyan : Color.magenta, false, string.Empty, 0m, true);
        }

        if (slotsEngine.machine.freespinFeatureTriggered)
        {
            yield return new WaitForSeconds(0.75f);
        }

        if (scCoords.Count > 0)
        {
            ReelWinCycler.Instance.AddWinProperty(scCoords, Color.white, false, string.Empty, 0m, true);
        }

        if (jpCoords.Count > 0)
        {
            ReelWinCycler.Instance.AddWinProperty(jpCoords, Color.yellow, false, string.Empty, 0m, true);
        }

        // Golden Dragon free-spin credits and Chicken bonus prizes both open the prize chooser and
        // wait, frame by frame, while it is open. On NORMAL or BONUS spins the bottom status bar
        // is shown again afterwards.
        if (slotsEngine.machine.type == SlotMachine.MachineType.GoldenDragon
            && goldenDragonMachine.freespinHitCreditValue > 0)
        {
            FreeSpinUI.Instance.ShowChoosePrize();

            while (FreeSpinUI.Instance.isChoosingPrize)
            {
                yield return null;
            }

            if (slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL
                || slotsEngine.machine.spinType == SlotMachine.SpinType.BONUS)
            {
                GameControlUI.Instance.ShowStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
            }
        }

        if (slotsEngine.machine.type == SlotMachine.MachineType.Chicken
            && chickenMachine.bonusPrizeTriggered)
        {
            FreeSpinUI.Instance.ShowChoosePrize();

            while (FreeSpinUI.Instance.isChoosingPrize)
            {
                yield return null;
            }

            if (slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL 
                || slotsEngine.machine.spinType == SlotMachine.SpinType.BONUS)
            {
                GameControlUI.Instance.ShowStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
            }
        }

        // Any machine whose free-spin UI offers a prize selection also waits for the choice when
        // the free-spin feature triggers.
        if (FreeSpinUI.Instance.hasPrizeSelection && slotsEngine.machine.freespinFeatureTriggered)
        {
            FreeSpinUI.Instance.ShowChoosePrize();

            while (FreeSpinUI.Instance.isChoosingPrize)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.2f);
        }

        PostspinComplete();
    }

    /// <summary>
    /// Returns control to the engine, using the event variant when a game event is active.
    /// </summary>
    public void PostspinComplete()
    {
        if (slotsEngine.currentGameEvent == null)
        {
            slotsEngine.PostspinFinished();
        }
        else
        {
            slotsEngine.EventPostspinFinished();
        }
    }

    /// <summary>
    /// Highlights symbols used in paid lines.
    /// At this point, Reels are all idle.
    /// </summary>
    public IEnumerator OnSlotsEngine_SpinEnded(Notification notification)
    {
        // Snapshots the payout and price so the win effects use this spin's values.
        payout = slotsEngine.machine.finalCreditPayout;
        bet = slotsEngine.machine.currentPlayPrice;
        // The overlay added under this key is removed at the end of this handler; the delay
        // further down adds and removes its own key.
        slotsEngine.AddOverlay("ReelsManager.OnSlotsEngine_SpinEnded");

        yield return new WaitForEndOfFrame();

        // MysteryStacks2 keeps its cycling win boxes; every other machine hides them before new
        // wins are shown.
        if (slotsEngine.machine.type != SlotMachine.MachineType.MysteryStacks2)
        {
            WinBoxes.Instance.HideOnlyCyclingWins( true );
        }

        isPreHighlighting = false;

        if (slotsEngine.currentGameEvent == null)
        {
            if (WinValueDisplay.Instance != null)
            {
                // During continuing free spins or respins, the primary label shows the running
                // total and the secondary shows this spin's win with a "+", unless the two are
                // equal. Other spins show the spin's payout, except on a Fortunate Wheel minigame
                // hit. Event spins update the events UI instead.
                if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN
                    && slotsEngine.machine.NextToken() == SlotMachine.SpinType.FREESPIN)
                {
                    if (slotsEngine.machine.totalFreespinPayout != payout)
                    {
                        WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.totalFreespinPayout);
                        WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.SECONDARY, slotsEngine.machine.finalCreditPayout, "+");
                    }
                    else
                    {
                        WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.finalCreditPayout);
                    }
                }
                else if ((slotsEngine.machine.spinType != SlotMachine.SpinType.NORMAL
                         && slotsEngine.machine.NextToken() == SlotMachine.SpinType.RESPIN)
                         || slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN)
                {
                    if (slotsEngine.machine.totalRespinPayout != payout)
                    {
                        WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.totalRespinPayout);
                        WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.SECONDARY, slotsEngine.machine.finalCreditPayout, "+");
                    }
                    else
                    {
                        WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.finalCreditPayout);
                    }
                }
                else if (slotsEngine.machine.type != SlotMachine.MachineType.FortunateWheel
                       || (fortunateWheelmachine != null && slotsEngine.machine.minigameHitCreditValue <= 0))
                {
                    WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.finalCreditPayout);
                }
            }
        }
        else
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "UpdateEventsUI");
        }

        // Pits waits 1 s on normal spins and 0.3 s on respins or free spins before showing wins.
        if ( slotsEngine.machine.type == SlotMachine.MachineType.Pits )
        {
            if ( slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN
                && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN )
            {
                yield return new WaitForSeconds( 1f );
            }
            else
            {
                yield return new WaitForSeconds( 0.3f );
            }
        }

        // Shows the wins, re-locks symbols with their effect, clears win-box locks and
        // synchronizes win-box effects, in that order.
        HighlightWinningLines();

        LockSymbols();

        WinBoxes.Instance.ClearLocks();

        WinBoxes.Instance.SynchronizeEffects();

        // A Fortunate Wheel minigame hit waits 1.2 s before any win effects.
        if (fortunateWheelmachine != null && slotsEngine.machine.minigameHitCreditValue > 0)
        {
            yield return new WaitForSeconds(1.2f);
        }

        // For a non-big win, WinPost runs after winDelay, or at once when the spin was cancelled.
        // For a big win, this handler does not call WinPost; PlayBigWinEffects invokes it only
        // when no big-win window is shown. A zero payout calls WinPost only during game events.
        if (slotsEngine.machine.finalCreditPayout > 0)
        {
            PlayWinEffects();

            if (!slotsEngine.machine.bigWin)
            {
                if (!spinCancelled)
                {
                    Invoke("WinPost", winDelay);
                }
                else
                {
                    WinPost();
                }
            }
        }
        else
        {
            if (slotsEngine.currentGameEvent != null)
            {
                WinPost();
            }
        }

        // free spins fall off at end of spin
        if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN
            && slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN
            && slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN)
        {
            // Free spins end when the next spin is neither a free spin nor a respin, and the spin
            // style goes back to the level default.
            FreeSpinUI.Instance.EndFreeSpin();

            spinStyle = LevelManager.CurrentLevel.spinStyle;
        }

        // hide expanding Wilds Stuff
        if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst)
        {
            // Starburst hides its energy backgrounds once a respin or free-spin sequence has no
            // follow-up of either kind.
            if (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN
                || slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
            {
                if (slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN
                    && slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN)
                {
                    expandingWildHandler.HideAllEnergyBG();
                }
            }
        }

        // BlazingFactory free spins hide all energy backgrounds when the free spins end; otherwise
        // only the backgrounds of unlocked reels are hidden.
        if (slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory
            && slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            if (slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN )
            {
                expandingWildHandler.HideAllEnergyBG();
            }
            else 
            {
                for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
                {
                    if (!slotsEngine.machine.reelsLocked[reel])
                    {
                        expandingWildHandler.HideEnergyBG(reel);
                    }
                }
            }
        }

        // ThunderBuffalo free spins with no payout wait 1.7 s for each column holding a freespin
        // symbol. The break leaves only the row loop, so two such columns wait 3.4 s.
        if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && slotsEngine.machine.type == SlotMachine.MachineType.ThunderBuffalo && slotsEngine.machine.finalCreditPayout <= 0)
        {
            for (int column = 0; column < thunderBuffaloMachine.numberOfReels; column++)
            {
                for (int row = 0; row < thunderBuffaloMachine.numberOfRows; row++)
                {
                    if (thunderBuffaloMachine.GetSymbol(column, row) == SlotMachine.SYMBOL_FREESPIN)
                    {
                        yield return new WaitForSeconds(1.7f);
                        break;
                    }
                }
            }
        }

        if (slotsEngine.machine.type == SlotMachine.MachineType.MeltyReels)
        {
            // Because && binds tighter than ||, symbols freeze when the free-spin feature
            // triggers, or when the last free spin has just ended.
            if (slotsEngine.machine.freespinFeatureTriggered || 
                slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN)
            {
                meltyReelEffectHandler.SetFrozenSymbols();
            }
        }

        // Casino machines show the expanding column at numberOfReels − streak once a streak
        // reaches exactly 1, so with 5 reels it appears on reel 4.
        if (slotsEngine.machine.type == SlotMachine.MachineType.CasinoDeluxe
            || slotsEngine.machine.type == SlotMachine.MachineType.Casino)
        {
            var streak = casinoMachine == null ? casinoDeluxeMachine.winningStreak : casinoMachine.winningStreak;
            if (expandingColumnHandler.columnGrowEffect[0].ContainsWiEx())
            {
                if ((casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak == 1)
                    || (casinoMachine != null && casinoMachine.winningStreak == 1))
                {
                    expandingColumnHandler.Show(slotsEngine.machine.numberOfReels - streak);
                }
            }
        }

        // A triggered free-spin feature opens the free-spin window and switches spinStyle to the
        // other value.
        if (slotsEngine.machine.freespinFeatureTriggered)
        {
            FreeSpinUI.Instance.ShowFreeSpinWindow();

            if (spinStyle == SpinStyle.Staggered)
            {
                spinStyle = SpinStyle.Classic;
            }
            else
            {
                spinStyle = SpinStyle.Staggered;
            }
        }

        SlotsSounds.Instance.ResetGrenadeSound();

        // Only EndOfSpin and Nudging return to Idle here. In other states, a new spin cannot start
        // through SpinButtonPressed.
        if (spinState == SpinState.EndOfSpin || spinState == SpinState.Nudging)
        {
            ChangeSpinState(SpinState.Idle);
        }

        NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinEnded");

        SlotsSounds.Instance.ResetSoundSequences();

        // A winning spin followed by a respin or free spin holds an extra overlay for 2 s, or for
        // no time when cancelled, before the win messages.
        if (slotsEngine.machine.finalCreditPayout > 0 
            && (slotsEngine.machine.NextToken() == SlotMachine.SpinType.RESPIN || slotsEngine.machine.NextToken() == SlotMachine.SpinType.FREESPIN))
        {
            slotsEngine.AddOverlay("ReelsManager.OnSlotsEngine_SpinEnded.delay");
            if (!spinCancelled)
            {
                yield return new WaitForSeconds(2.0f);
            }
            slotsEngine.RemoveOverlay("ReelsManager.OnSlotsEngine_SpinEnded.delay");
        }
        ShowWinMessages();

        slotsEngine.RemoveOverlay("ReelsManager.OnSlotsEngine_SpinEnded");
    }

    /// <summary>
    /// Cashes out coin stacks toward a destination. It defaults to CoinDestination; during bonus
    /// sequences (current and next spin not NORMAL) it is overridden by whichever free-spin UIs
    /// exist, with ThunderBuffalo taking precedence over Atlantis, and Atlantis over the status
    /// bar.
    /// </summary>
    void WinPost()
    {
        Transform[] positions = TransformPositionManager.Instance.GetPositions("BASE_COIN_STACK_SPAWNS");

        Transform p = TransformPositionManager.Instance.GetPosition("CoinDestination");

        if (SlotsEngine.Instance.machine.spinType != SlotMachine.SpinType.NORMAL
            && SlotsEngine.Instance.machine.NextToken() != SlotMachine.SpinType.NORMAL)
        {
            if (FreeSpinUI.Instance.freeSpinStatusBar)
            {
                p = FreeSpinUI.Instance.freeSpinStatusBar.freeSpinCoinDestination.transform;
            }
            if ( FreeSpinUI.Instance.atlantisCityStarsBonus )
            {
                p = FreeSpinUI.Instance.atlantisCityStarsBonus.freeSpinCoinDestination.transform;
            }
            if ( FreeSpinUI.Instance.freeSpinsThunderBuffalo )
            {
                p = FreeSpinUI.Instance.freeSpinsThunderBuffalo.freeSpinCoinDestination.transform;
            }
        }

        // ThunderBuffalo only cashes out when numMisses is zero or less; other machines always do.
        if (SlotsEngine.Instance.machine.type != SlotMachine.MachineType.ThunderBuffalo)
        {
            CoinStackManager.Instance.CashOutStacks(positions, p);
        }
        else if (thunderBuffaloMachine.numMisses <= 0)
        {
            CoinStackManager.Instance.CashOutStacks(positions, p);
        }

        NotificationCenter.DefaultCenter.PostNotification(this, "OnPlayerWin");

        // During free spins the free-spin text is refreshed after the win is posted.
        if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            FreeSpinUI.Instance.UpdateFreeSpinsText();
        }
    }

    /// <summary>
    /// Tells Reels Manager about reels motion blur changes.
    /// </summary>
    /// <param name="isAnimating"></param>
    public void ReelChangedSpinningState(bool isAnimating)
    {
        // Counts reels reporting motion. A stop report lowers the count, clamped so it never goes
        // below zero, and any report that leaves it at zero calls AllReelsHaveStopped. A count
        // equal to the reel count marks pre-highlighting.
        if (isAnimating)
        {
            reelsSpinning += 1;
        }
        else
        {
            reelsSpinning = Mathf.Max(reelsSpinning - 1, 0);
        }

        if (reelsSpinning == slotsEngine.machine.numberOfReels)
        {
            isPreHighlighting = true;
        }

        if (reelsSpinning <= 0)
        {
            AllReelsHaveStopped();
        }
    }

    /// <summary>
    /// changes/sets the spin state
    /// tells everything that requires an update
    /// </summary>
    /// <param name="toSpinState"></param>
    private void ChangeSpinState(SpinState toSpinState)
    {
        // Every state change is announced, so listeners can react to each transition.
        spinState = toSpinState;
        NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinStateChanged");
    }

    /// <summary>
    /// Resets all reel symbol to be 1 alpha
    /// </summary>
    public void ClearPreviousWinAnims()
    {
        ReelWinCycler.Instance.HideWinnings();
    }

    public ReelSymbol GetSymbolObject(int reel, int row)
    {
        // Indexes reels by reel number, then asks that reel for the symbol object at the row.
        return reels[reel].GetSymbolObject(row);
    }

    public Vector3 GetReelAnchorPoint(int reel, UIAnchor.Side side)
    {
        return reels[reel].GetAnchorPoint(side);
    }

    public int GetReelsSpinning()
    {
        return reelsSpinning;
    }

    public SpinState GetSpinState()
    {
        return spinState;
    }

    /// <summary>
    /// Returns the state of the reel that stops last. Catapult machines with fewer than 2 cannon
    /// sets use the third reel from the end (reel 2 of 5), exactly 2 sets use the second from the
    /// end, and all others use the final reel.
    /// </summary>
    public Reel.ReelState GetLastReelState()
    {
        if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.Catapult)
        {
            if (this.catapultMachine.cannonSets < 2)
            {
                return reels[reels.Length - 3].GetReelState();
            }
            else if (this.catapultMachine.cannonSets == 2)
            {
                return reels[reels.Length - 2].GetReelState();
            }
        }

        return reels[reels.Length - 1].GetReelState();
    }

    // make a symbol look like a different type
    public void SwapSymbol(int reel, int row, string symbol, bool animated)
    {
        // Changes only the displayed symbol on the reel's strip, optionally animated.
        reels[reel].GetSymbolStrip().SwapSymbol(row, symbol, animated);
    }

	/// <summary>
	/// true fades in and false fades out. The reel background and symbols panel tween their alpha
	/// over duration, while highlighters, lines and the darkening backdrop switch on or off at
	/// once. TheFruit also tweens each reel object.
	/// </summary>
	public void Fade( bool state, float duration )
	{
        if ( reelsBGPanel )
		{
            TweenAlpha.Begin(reelsBGPanel.gameObject, duration, state ? 1 : 0);
        }

		NGUITools.SetActiveSelf (highlightersPanel.gameObject, state);
        LinesManager.Instance.linesRoot.gameObject.SetActive(state);
        NGUITools.SetActiveSelf( WinBoxes.Instance.darkenBG.gameObject, state );
        TweenAlpha.Begin(ReelsManager.Instance.symbolsPanel.gameObject, duration, state ? 1 : 0);
        if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.TheFruit)
        {
            for(int i = 0;i<reelsGrid.transform.childCount;i++)
            {
                TweenAlpha.Begin(reelsGrid.transform.GetChild(i).gameObject, duration, state ? 1 : 0);
            }
        }
	}

    /// <summary>
    /// Returns the first visible row holding symbolName on that reel. A symbol that is absent also
    /// returns 0, the same as a match on row 0.
    /// </summary>
    public int GetPositionOfSymbolInReel(int reel, string symbolName)
    {
        for (int i = 0; i < slotsEngine.machine.numberOfRows; i++)
        {
            if (slotsEngine.machine.GetSymbol(reel, i) == symbolName)
            {
                return i;
            }
        }

        return 0;
    }

    #endregion

    #region Private things

    /// <summary>
    /// The grid column width comes from the current level's settings.
    /// </summary>
    public float GetReelsGridWidth()
    {
        return LevelManager.CurrentLevel.gridColumnWidth;
    }

    /// <summary>
    /// Setting -1 makes the next SetSpinDirections call use pattern 0.
    /// </summary>
    void ResetCurrentSpinPattern()
    {
        currentPattern = -1;
    }

    /// <summary>
    /// An active BlazingFactory Rewind feature (state 2) reverses every reel and returns without
    /// advancing the pattern. Otherwise the pattern index advances and wraps to 0 at the end of the
    /// list for the spin type. Starting at 0, a 2-entry normal list is read as 1, 0, 1, …
    /// </summary>
    void SetSpinDirections()
    {
        if (slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
        {
            for (int i = 0; i < slotsEngine.factory.blazingFeatures.Count; i++)
            {
                BlazingFeatureType feature = SlotsEngine.Instance.factory.blazingFeatures[i].type();
                switch (feature)
                {
                    case BlazingFeatureType.Rewind:
                        BlazingFactorySlotMachine.RewindFeature BFSMR = (BlazingFactorySlotMachine.RewindFeature)SlotsEngine.Instance.factory.blazingFeatures[i];
                        if (BFSMR.featureState == 2)
                        {
                            for (int j = 0; j < slotsEngine.machine.numberOfReels; ++j)
                            {
                                reels[j].SetSpinDirection(-1);
                            }
                            return;
                        }
                        break;
                }
            }
        }

        currentPattern++;

        // Both lists share currentPattern, so switching between normal spins and free spins
        // continues from the same index, after wrapping against the new list's length.
        if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            if (currentPattern >= spinDirectionsFreespin.Length)
            {
                currentPattern = 0;
            }

            for (int i = 0; i < slotsEngine.machine.numberOfReels; i++)
            {
                reels[i].SetSpinDirection(spinDirectionsFreespin[currentPattern].pattern[i]);
            }
        }
        else
        {
            if (currentPattern >= spinDirectionsNormal.Length)
            {
                currentPattern = 0;
            }

            for (int j = 0; j < slotsEngine.machine.numberOfReels; j++)
            {
                int reelDirection = spinDirectionsNormal[currentPattern].pattern[j];
                reels[j].SetSpinDirection(reelDirection);
            }
        }
    }

    bool IsOdd(int value)
    {
        return value % 2 != 0;
    }
    #endregion

    #region Highlighted Lines

    /// <summary>
    /// Highlights Wining Lines
    /// </summary>
    void HighlightWinningLines()
    {
        // Shows cycling wins, then adds ways-pay blinking or line-pay extras depending on the
        // machine's waysPay flag.
        ReelWinCycler.Instance.ShowWinnings();

        if ( slotsEngine.machine.waysPay )
        {
            DoWaysPayWinEffecs();
        }
        else
        {
            DoStandardLineWinEffects();
        }

        // Debug option that outlines every visible position in cyan.
        if (SlotsEngine.Instance.debugShowAllSymbols)
        {
            List<SymbolCoordinates> scCoords = new List<SymbolCoordinates>();
            for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
            {
                for (int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
                {
                    scCoords.Add(new SymbolCoordinates(reel, pos));
                }
            }
            ReelWinCycler.Instance.AddWinProperty(scCoords, Color.cyan, false, string.Empty, 0m, true);
        }
    }

    /// <summary>
    /// Line-pay extras. Golden Dragon feature prizes are marked red with a scatter label and a
    /// sound. ThunderBuffalo multiplier wins keep every wild on top. TheFruit minigame hits mark
    /// winning row-0 scatters in green.
    /// </summary>
    void DoStandardLineWinEffects()
    {
        if (goldenDragonMachine != null && slotsEngine.machine.minigameCreditValue > 0)
        {
            List<SymbolCoordinates> dragonWin = new List<SymbolCoordinates>();
            dragonWin.Add(new SymbolCoordinates(0, goldenDragonMachine.featurePrizeRowFirstReel));
            dragonWin.Add(new SymbolCoordinates(goldenDragonMachine.numberOfReels - 1, goldenDragonMachine.featurePrizeRowLastReel));
            ReelWinCycler.Instance.AddWinProperty(dragonWin, Color.red, false, string.Format("{0}!", Localization.Localize("scatter_upper", "SCATTER")), 0m, true);

            if (LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.specialFeatureWin)
            {
                SlotsSounds.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.specialFeatureWin);
            }
        }

        if (slotsEngine.machine.type == SlotMachine.MachineType.ThunderBuffalo && slotsEngine.machine.creditWinningsMult > 1)
        {
            for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
            {
                for (int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
                {
                    // Wilds that are not part of a winning line get a clear win box so that their
                    // top symbol can stay active too.
                    if (slotsEngine.machine.IsWild(slotsEngine.machine.GetSymbol(reel, pos)))
                    {
                        if (!slotsEngine.machine.slotWinningSymbols[reel, pos])
                        {
                            WinBoxes.Instance.AddWinBox(reel, pos, 0, Color.clear);
                        }
                        WinBoxes.Instance.SetTopSymbolAlwaysActive(reel, pos, true);
                    }
                }
            }
        }

        if (slotsEngine.machine.type == SlotMachine.MachineType.TheFruit && slotsEngine.machine.minigameHitCreditValue > 0)
        {
            List<SymbolCoordinates> theFruitCoords = new List<SymbolCoordinates>();
            for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
            {
                if (slotsEngine.machine.scatterWinningSymbols[reel, 0])
                {
                    theFruitCoords.Add(new SymbolCoordinates(reel, 0));
                }
            }
            ReelWinCycler.Instance.AddWinProperty(theFruitCoords, Color.green, null, null, true, string.Empty, 0m, true);
        }
    }

    /// <summary>
    /// Ways-pay wins blink each winning symbol set in turn, starting with set 0 at 2 s per set, and
    /// lift the darkened backdrop.
    /// </summary>
    void DoWaysPayWinEffecs()
    {
        if (slotsEngine.machine.finalCreditPayout > 0)
        {
            StartCoroutine(BlinkSymbolSet(0, 2f));

            WinBoxes.Instance.Undarken();
        }
    }

    /// <summary>
    /// Blinks one set, waits, then starts itself with the next set, so the chain continues until
    /// stopped. An index at or past the set count wraps to 0. A set with no winning positions is
    /// not waited on. With 3 sets and a 2 s delay: sets 0, 1 and 2 blink 2 s apart, then set 0
    /// again.
    /// </summary>
    IEnumerator BlinkSymbolSet(int set, float delay)
    {
        int index = set;
        bool skipDelay = true;
        if (set >= slotsEngine.machine.waysWinningSymbols.Count)
        {
            index = 0;
        }

        for (int reel = 0; reel < slotsEngine.machine.waysWinningSymbols[index].GetLength(0); reel++)
        {
            for (int pos = 0; pos < slotsEngine.machine.waysWinningSymbols[index].GetLength(1); pos++)
            {
                if (slotsEngine.machine.waysWinningSymbols[index][reel, pos])
                {
                    skipDelay = false;
                    GetSymbolObject(reel, pos).BlinkSymbol();
                }
            }
        }

        yield return new WaitForSeconds(skipDelay ? 0 : delay);

        yield return StartCoroutine(BlinkSymbolSet(index + 1, delay));
    }

    public void StopAllBlinks()
    {
        // StopAllCoroutines ends every coroutine running on this component, not only the blink
        // chain, before each blinking symbol is cleared.
        StopAllCoroutines();
        for (int set = 0; set < slotsEngine.machine.waysWinningSymbols.Count; set++)
        {
            for (int reel = 0; reel < slotsEngine.machine.waysWinningSymbols[set].GetLength(0); reel++)
            {
                for (int pos = 0; pos < slotsEngine.machine.waysWinningSymbols[set].GetLength(1); pos++)
                {
                    GetSymbolObject(reel, pos).StopBlinkingSymbols();
                }
            }
        }
    }

    #endregion

    #region Big Win Effect
    #region Multiplier Wheel Integrations

    /// <summary>
    /// These six callbacks are bound to the multiplier wheel in PlayBigWinEffects and unbound in
    /// HandleMultiplierClosed.
    /// </summary>
    public string GetLocalizedFeatureNameForMW()
    {
        return Localization.instance.Get("big_win", "Big Win");
    }

    public string GetLocalizedFeatureWinForMW()
    {
        return Localization.instance.Get("multiplierBigWinType", "BIG WIN!");
    }

    public decimal GetInitialAmountForMW()
    {
        return payoutForMW;
    }

    /// <summary>
    /// Credits the final wheel amount once the wheel closes; a zero or negative amount returns
    /// without crediting anything. It also feeds donations and, for big wins, club challenge
    /// winnings and an optional club points notification.
    /// </summary>
    public void HandleMultiplierClosed(Hashtable data)
    {
        if (payoutForMW <= 0)
        {
            return;
        }

        if (FastFortuneChallenge.Instance != null)
        {
            FastFortuneChallenge.Instance.IncrementCredits(slotsEngine.machine.finalCreditPayout + payoutForMW);
        }
        PlayerScore.Instance.AddCredits(payoutForMW, 0.5f, false, !GameControlUI.Instance.WaitForCoinsToUpdateStats);
        // Normal spins donate the amount directly. Free spins and respins donate only when the
        // next spin is NORMAL, with the extra flag set.
        if (slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN)
        {
            DonationsManager.ContributeDonation(this.payoutForMW);
        }
        else if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL)
        {
            DonationsManager.ContributeDonation(this.payoutForMW, true);
        }

        if (slotsEngine.machine.bigWin)
        {
            ChallengeManager.Contribute(ClubChallengeType.WINNINGS_FROM_BIG_WINS, payoutForMW, true);
            if (true == FeatureLocker.FeatureExists(FeatureLocker.FEATURE_CLUBS) &&
                true == FeatureLocker.IsFeatureUnlocked(FeatureLocker.FEATURE_CLUBS, 12))
            {
                var clubPointsNotificationData = new Hashtable();
                clubPointsNotificationData.Add("type", "bigWin");
                clubPointsNotificationData.Add("amount", ClubManager.ClubPointsEarned_BigWin);
                if (ClubManager.Instance != null)
                {
                    clubPointsNotificationData.Add("prev", ClubManager.Instance.LocalClubContribution);
                }
                clubPointsNotificationData.Add("color", 0);
                ToastNotificationManager.Instance.AddNotificationToQueue(new Notification(null, "club_points", clubPointsNotificationData), 1);
            }
        }

        // detach me!
        MultiplierWheelManager.UnbindToFeature(GetLocalizedFeatureNameForMW,
                                               GetLocalizedFeatureWinForMW,
                                               GetInitialAmountForMW,
                                               HandleMultiplierClosed,
                                               HandleMultiplierSpun,
                                               ShowCollectionDisplay);
    }

    public void HandleMultiplierSpun(Hashtable data)
    {
        decimal newreward = (decimal)data["newreward"];
        // After this line payoutForMW equals newreward: for example, 100 + (300 − 100) = 300.
        payoutForMW += newreward - payoutForMW;
        WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, newreward);
        Game.DubZilch.last_awarded_amount = newreward;
    }

    public bool ShowCollectionDisplay()
    {
        return true;
    }
    #endregion

    /// <summary>
    /// Saves the payout as the level's best big win when it beats the stored one. A TheFruit
    /// similar-symbol win without a jackpot shows the all-payout popup and suppresses the coin
    /// stacks.
    /// </summary>
    void PlayWinEffects()
    {
        if (payout > BigWinCollectionsManager.getLastSavedBigWin(LevelManager.currentLevelName))
            BigWinCollectionsManager.saveWin(LevelManager.currentLevelName, payout);
        bool theFruitShowCoins = true;
        if (slotsEngine.machine.type == SlotMachine.MachineType.TheFruit && theFruitSlotMachine.GetSymbolSimilar() != string.Empty && !theFruitSlotMachine.jackpotHit)
        {
            if (theFruitAllPayoutEffect == null)
            {
                this.theFruitAllPayoutEffect = ConnectionlessPopupManager.GetWindow<TheFruitAllPayoutEffect>();
            }

            OtherWindowsManager.Instance.ShowWindow(this.theFruitAllPayoutEffect.gameObject);
            theFruitShowCoins = false;
        }

        PlayBigWinEffects();
        PlayAfterBigWinEffects(theFruitShowCoins);
    }

    /// <summary>
    /// For a big win, it shows the big-win window and either credits the payout directly or opens
    /// the multiplier wheel. Other wins only play a sound tier. The five-of-a-kind window can
    /// follow.
    /// </summary>
    void PlayBigWinEffects()
    {
        if (slotsEngine.machine.bigWin)
        {
            BigWinEffect.FinalCreditPayout = payout;

            if (!SlotsSounds.Instance.wins.bigWinCountUp)
            {
                if (SlotsSounds.Instance != null && SlotsSounds.Instance.wins != null)
                {
                    SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.wins.bigWinSound);
                }
            }

            // This overlay is removed here only on the fallback path that shows no big-win window.
            slotsEngine.AddOverlay("ReelsManager.PlayWinEffects");

            if(null == bigWinEffect || null == bigWinEffect.gameObject)
            {
                UnityEngine.Debug.LogError("ReelsManager somehow missing cached bigWinEffect object. Grabbing one in an emergency. This would explain a null reference in previous version.");
                bigWinEffect = ConnectionlessPopupManager.GetWindow<BigWinEffect>();
            }

            if (bigWinEffect != null && !ScriptedDebugPanelContent.Hack_SpareMeProlongedBigWinPopups)
            {
                // Show the BigWinEffect
                OtherWindowsManager.Instance.ShowWindow(this.bigWinEffect.gameObject, 1);
            }
            else
            {
                slotsEngine.RemoveOverlay("ReelsManager.PlayWinEffects");
                Invoke("WinPost", winDelay);
            }

            payoutForMW = payout;
            // Outside game events, players below the wheel's minimum level, or runs with the debug
            // flag set, get the big win credited directly with the club notification. Everyone
            // else gets the multiplier wheel, which credits later through HandleMultiplierClosed.
            if (slotsEngine.currentGameEvent == null )
            {
                if ( App.Player.level < MultiplierWheelManager.minLevelValue || ScriptedDebugPanelContent.Hack_SpareMeProlongedBigWinPopups)
                {
                    ChallengeManager.Contribute(ClubChallengeType.WINNINGS_FROM_BIG_WINS, payoutForMW, true);
                    if (null != PlayerScore.Instance)
                    {
                        PlayerScore.Instance.AddCredits(payoutForMW, 0.5f, false, !GameControlUI.Instance.WaitForCoinsToUpdateStats);
                    }
                    if (true == FeatureLocker.FeatureExists(FeatureLocker.FEATURE_CLUBS) &&
                        true == FeatureLocker.IsFeatureUnlocked(FeatureLocker.FEATURE_CLUBS, 12))
                    {
                        var clubPointsNotificationData = new Hashtable();
                        clubPointsNotificationData.Add("type", "bigWin");
                        clubPointsNotificationData.Add("amount", ClubManager.ClubPointsEarned_BigWin);
                        if (ClubManager.Instance != null)
                        {
                            clubPointsNotificationData.Add("prev", ClubManager.Instance.LocalClubContribution);
                        }
                        clubPointsNotificationData.Add("color", 0);
                        ToastNotificationManager.Instance.AddNotificationToQueue(new Notification(null, "club_points", clubPointsNotificationData), 1);
                    }
                }
                else
                {
                    // attach me!
                    MultiplierWheelManager.BindToFeature(GetLocalizedFeatureNameForMW,
                                                         GetLocalizedFeatureWinForMW,
                                                         GetInitialAmountForMW,
                                                         HandleMultiplierClosed,
                                                         HandleMultiplierSpun,
                                                         ShowCollectionDisplay);

                    MultiplierWheelManager.ShowMultiplierWheel();
                }
            }
            if ( QueensFavorManager.Instance != null )
            {
                QueensFavorManager.Instance.HideHelpPopup();
            }
        }
        else
        {
            // Win sound tiers by payout against bet. With a bet of 10, 25 plays the mid sound, 12
            // plays the small sound and 5 plays the tiny sound.
            if ( payout >= 2 * bet )
            {
                SlotsSounds.Instance.PlaySound( SlotsSounds.Instance.wins.midWinSound );
            }
            else if ( slotsEngine.machine.finalCreditPayout >= bet )
            {
                SlotsSounds.Instance.PlaySound( SlotsSounds.Instance.wins.smallWinSound );
            }
            else
            {
                SlotsSounds.Instance.PlaySound( SlotsSounds.Instance.wins.tinyWinSound );
            }
        }

        // Full winning lines on a non-big win show the five-of-a-kind window, except on
        // FortunateWheel and BlazingSevens, fetching it again if the cache was lost.
        if (!slotsEngine.machine.bigWin
            && slotsEngine.machine.fullWinningLines.Count > 0
            && slotsEngine.machine.type != SlotMachine.MachineType.FortunateWheel
            && slotsEngine.machine.type != SlotMachine.MachineType.BlazingSevens)
        {
            if(null == fiveOfAKind || null == fiveOfAKind.gameObject)
            {
                UnityEngine.Debug.LogError("ReelsManager somehow missing cached fiveOfAKind object. Grabbing one in an emergency. This would explain a null reference in previous version.");
                fiveOfAKind = ConnectionlessPopupManager.GetWindow<FiveOfAKind>();
            }
            if (fiveOfAKind != null)
            {
                OtherWindowsManager.Instance.ShowWindow(this.fiveOfAKind.gameObject, 1);
            }
        }
    }
    /// <summary>
    /// Starts coin stacks after the win effects unless they were suppressed. A Fortunate Wheel
    /// minigame hit skips them, and so does an Atlantis payout equal to its free-spin extra bonus.
    /// Big wins show them only when the big-win effect asks for them.
    /// </summary>
    void PlayAfterBigWinEffects(bool theFruitShowCoins)
    {
        if (theFruitShowCoins)
        {
            if ((slotsEngine.machine.type == SlotMachine.MachineType.FortunateWheel && fortunateWheelmachine.minigameHitCreditValue > 0))
            {
                return;
            }

            if (!slotsEngine.machine.bigWin)
            {
                // Need to check if the payout is exactly the same as the win for the bonus game if so don't play the coin stacks
                if (slotsEngine.machine.type == SlotMachine.MachineType.AtlantisCity
                    && atlantisCityMachine.finalCreditPayout == atlantisCityMachine.finalFreespinExtraBonus)
                {
                    return;
                }
                PlayCoinStackAnimation();
            }
            else
            {
                if (bigWinEffect.showCoinStack)
                {
                    PlayCoinStackAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Highlights nudged reels now, or after delay seconds when delay is positive.
    /// </summary>
    void HighlightNudgeReel(float delay = 0)
    {
        if (delay > 0)
        {
            StartCoroutine(DelayHighlightNudge(delay));
        }
        else
        {
            HighlightNudge();
        }
    }

    IEnumerator DelayHighlightNudge(float delay)
    {
        yield return new WaitForSeconds(delay);

        HighlightNudge();
    }

    /// <summary>
    /// SuperWoman and WomanDeluxe put clear win boxes on every visible wild. The backdrop is then
    /// undarkened, and the nudge effect plays on each reel with a non-zero nudge step.
    /// </summary>
    void HighlightNudge()
    {
        if (slotsEngine.machine.type == SlotMachine.MachineType.SuperWoman
            || slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe)
        {
            for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
            {
                for (int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
                {
                    if (slotsEngine.machine.IsWild(slotsEngine.machine.GetSymbol(reel, pos)))
                    {
                        WinBoxes.Instance.AddWinBox(reel, pos, 0, Color.clear);
                    }
                }
            }
        }
        WinBoxes.Instance.Undarken();

        for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
        {
            if (slotsEngine.machine.reelNudgeSteps[reel] != 0)
            {
                reelFX.Play<ReelFX.ReelFXTypeNudge>(reel);
            }
        }
    }


    /// <summary>
    /// The coin amount is the payout scaled by the win ratio divided by 6, clamped to 0.25–1. A bet
    /// of 10 and payout of 30 gives ratio 3 and factor 0.5, so 15 coins; a payout of 300 gives
    /// ratio 30 and factor 1, so 300 coins.
    /// </summary>
    void PlayCoinStackAnimation()
    {
        decimal winRatio = slotsEngine.machine.finalCreditPayout / slotsEngine.machine.currentPlayPrice;
        decimal idealCoins = System.Math.Min(System.Math.Max(winRatio / 6m, 0.25m), 1m) * slotsEngine.machine.finalCreditPayout;

        if (CoinStackManager.Instance)
        {
            // Big wins always drop stacks. Other wins drop them unless the player chose
            // big-wins-only stacks or a Golden Dragon free-spin credit hit occurred.
            if (slotsEngine.machine.bigWin)
            {
                Transform[] positions = TransformPositionManager.Instance.GetPositions("BASE_COIN_STACK_SPAWNS");
                CoinStackManager.Instance.FallStacks(idealCoins, positions, TransformPositionManager.Instance.GetPosition("CoinDestination"));
            }
            else if (GameControlUI.Instance.showCoinStacks != GameControlUI.InGameCoinStacksOption.BigWinsOnly)
            {
                if (goldenDragonMachine != null && goldenDragonMachine.freespinHitCreditValue > 0)
                {
                    return;
                }

                Transform[] positions = TransformPositionManager.Instance.GetPositions("BASE_COIN_STACK_SPAWNS");
                CoinStackManager.Instance.FallStacks(idealCoins, positions, TransformPositionManager.Instance.GetPosition("CoinDestination"));
            }
        }
    }

    void ShowWinMessages()
    {
    }
    #endregion
    #region Characters and Logo Stuff

    /// <summary>
    /// Sets expanding-wild visibility before the reels move. Starburst hides all wilds outside free
    /// spins and respins, and also in free spins when reels 1–3 are all unlocked. WomanDeluxe free
    /// spins expand wilds on odd reels. BlazingFactory hides all wilds outside free spins and hides
    /// unlocked reels inside them.
    /// </summary>
    void CheckExpandingWildsAnim()
    {
        if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst)
        {
            // if it is not a freebie game then the wilds are always hidden
            if (slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN
                && slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN)
            {
                expandingWildHandler.HideAll();
            }

            // if it is a freebie, reopened qb will loose the effects, need to hide it at this time
            if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN
                && !slotsEngine.machine.reelsLocked[1]
                && !slotsEngine.machine.reelsLocked[2]
                && !slotsEngine.machine.reelsLocked[3])
            {
                expandingWildHandler.HideAll();
            }
        }

        if (slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe)
        {
            if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
            {
                for (int i = 1; i < slotsEngine.machine.numberOfReels; i += 2)
                {
                    if (slotsEngine.machine.reelsExpanding[i])
                    {
                        expandingWildHandler.ExpandSymbol(i, slotsEngine.machine.rowToExpandFrom[i]);
                    }
                }
            }

            if (!slotsEngine.machine.isAnyReelExpanding)
            {
                expandingWildHandler.HideAll();
            }
        }

        if (expandingWildHandler != null
            && slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
        {
            // if it is not a freebie game then the wilds are always hidden
            if (slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN)
            {
                expandingWildHandler.HideAll();
            }
            else
            {
                for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
                {
                    if (!slotsEngine.machine.reelsLocked[reel])
                    {
                        expandingWildHandler.Hide(reel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Expands the bad symbol on a Pits column, only on spins that are neither free spins nor
    /// respins; other machines return at once.
    /// </summary>
    public void CheckExpandingRow(int column)
    {
        if (slotsEngine.machine.type != SlotMachine.MachineType.Pits)
        {
            return;
        }

        if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN
            || slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN)
        {
            return;
        }

        expandingRowHandler.ExpandBadSymbol(column);
    }

    void HideExpandingRows()
    {
        if (slotsEngine.machine.type != SlotMachine.MachineType.Pits)
        {
            return;
        }

        expandingRowHandler.HideAll();
    }

    /// <summary>
    /// Casino expanding columns stay visible while either casino machine has a positive winning
    /// streak; otherwise they are hidden at spin start.
    /// </summary>
    void HideExpandingFlipColumns()
    {
        if (slotsEngine.machine.type != SlotMachine.MachineType.CasinoDeluxe
            && slotsEngine.machine.type != SlotMachine.MachineType.Casino)
        {
            return;
        }

        if ((casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak > 0) 
            || (casinoMachine != null && casinoMachine.winningStreak > 0))
        {
            return;
        }

        expandingColumnHandler.HideAll();
    }

    void HideBeeEffects()
    {
        if (slotsEngine.machine.type == SlotMachine.MachineType.Bees)
        {
            blackholeEffectHandler.HideAll();
        }
    }

    /// <summary>
    /// Applies the machine's lock flags to the win boxes; playEffect false passes true as the last
    /// LockSymbol argument. The locked count is stored, and the lock sound plays whenever it
    /// exceeds the previous count, with or without the effect.
    /// </summary>
    void LockSymbols(bool playEffect = true)
    {
        int counter = 0;
        for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
        {
            for (int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
            {
                if (slotsEngine.machine.symbolsLocked[reel, pos])
                {
                    WinBoxes.Instance.LockSymbol(reel, pos, true, true, !playEffect);
                    counter++;
                }
            }
        }

        if (counter > lockedSymbolsCount)
        {
            PlayLockedSymbolSound();
        }

        lockedSymbolsCount = counter;
    }

    /// <summary>
    /// For each locked position, sets the win box's top sprite to the symbol the machine now holds
    /// there.
    /// </summary>
    void RefreshLockedTopSymbols()
    {
        for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
        {
            for (int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
            {
                if (slotsEngine.machine.symbolsLocked[reel, pos])
                {
                    WinBoxHighlighter wbHighlighter = WinBoxes.Instance.GetWinBoxHighlighter(reel, pos);
                    wbHighlighter.SwapTopSprite(slotsEngine.machine.GetSymbol(reel, pos));
                }
            }
        }
    }
    /// <summary>
    /// Releases the win-box lock on every visible position the machine does not mark as locked.
    /// </summary>
    void UnlockSymbols()
    {
        for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
        {
            for (int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
            {
                if (!slotsEngine.machine.symbolsLocked[reel, pos])
                {
                    WinBoxes.Instance.LockSymbol(reel, pos, false, false);
                }
            }
        }
    }
    #endregion
    #region Sound

    /// <summary>
    /// Plays the level's spin-button sound first. A nudge spin then plays the nudge sound and stops
    /// there, and a respin with a respin clip does the same with that clip. Otherwise the next
    /// spin-loop clip plays, unless this is a free spin with a song already playing.
    /// </summary>
    void PlaySpinSound()
    {
        // play the button sound
        if (LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.spinButtonSound)
        {
            SoundManager.PlaySFX(LevelManager.CurrentLevel.soundSet.spinButtonSound);
        }

        if (slotsEngine.machine.nudging)
        {
            SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.reels.nudge);
            return;
        }

        if (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN
            && LevelManager.CurrentLevel.soundSet
            && LevelManager.CurrentLevel.soundSet.respin != null)
        {
            SlotsSounds.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.respin);
            return;
        }

        // If we're not in a free spin, or if no other song is playing
        if (!(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN) || SoundManager.GetCurrentSong() == null)
        {
            // Get the next spin loop sound and play
            if (spinLoopsSounds.Length > 0)
            {
                // Cycles through the spin-loop clips; with 3 clips successive spins play 0, 1, 2,
                // 0, …
                currentSpinLoopSoundIndex++;

                if (currentSpinLoopSoundIndex >= spinLoopsSounds.Length)
                {
                    currentSpinLoopSoundIndex = 0;
                }

                audio.clip = spinLoopsSounds [currentSpinLoopSoundIndex];
                audio.volume = spinLoopVolume;
                if (LevelManager.CurrentLevel.soundSet)
                {
                    // Whether the clip loops decides, in AllReelsHaveStopped, between an immediate
                    // stop and a fade-out.
                    audio.loop = LevelManager.CurrentLevel.soundSet.loopSpinningSounds;
                }
                else
                {
                    audio.loop = false;
                }

                audio.Play();
            }
        }
    }

    void StopSpinSound()
    {
        audio.Stop();
    }

    void FadeOutReelSound()
    {
        StartCoroutine(FadingOutReelSound());
    }

    /// <summary>
    /// Fades linearly from the starting volume: volume = original × (1 − elapsed / fadeTime), so
    /// half volume at 0.125 s of a 0.25 s fade. It then stops the source. PlaySpinSound sets the
    /// volume back to spinLoopVolume on the next play.
    /// </summary>
    IEnumerator FadingOutReelSound()
    {
        float originalVol = audio.volume;
        float timeElapsed = 0;
        while (timeElapsed < spinLoopsfadeOutTime)
        {
            timeElapsed += Time.deltaTime;
            audio.volume = originalVol * (1 - timeElapsed / spinLoopsfadeOutTime);
            yield return null;
        }
        audio.Stop();
    }

    void PlayLockedSymbolSound()
    {
        if (LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.symbolLocked)
        {
            SlotsSounds.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.symbolLocked);
        }
    }

    /// <summary>
    /// using invoke because we are turning the flag off at the end of the frame as to avoid the chance of a race condition burning up both flags
    /// and only playing 1 sound.
    /// </summary>
    public void PlaySymbolFlashingSound()
    {
        // Only the first call in a burst plays the flashing sound; each call schedules its own
        // reset 0.1 s later, and the earliest reset re-enables the sound.
        if (!flashingSoundPlayed)
        {
            SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.wins.flashingWinSound);
        }
        flashingSoundPlayed = true;

        Invoke("ResetFlashingSymbolSound", 0.1f);
    }

    void ResetFlashingSymbolSound()
    {
        flashingSoundPlayed = false;
    }

    /// <summary>
    /// A null sound set keeps the inspector clips. Otherwise the clip array is replaced with one of
    /// the same length, and null entries are logged and left null in the new array.
    /// </summary>
    void LoadCustomReelSounds(MachineSoundSet soundSet)
    {
        if (soundSet == null)
        {
            return;
        }

        spinLoopsSounds = new AudioClip[soundSet.spinningSounds.Length];

        for (int i = 0; i < soundSet.spinningSounds.Length; i++)
        {
            if (soundSet.spinningSounds[i] != null)
            {
                spinLoopsSounds[i] = soundSet.spinningSounds[i];
            }
            else
            {
                D.LogClientError("did not find soundSet[" + i + "]", LogTags.DEFAULT);
            }
        }
    }
    #endregion

    #region debugging

    /// <summary>
    /// debug GUI for the level, turned off by default.
    /// </summary>
    void OnGUI()
    {
        // Debug overlay that shows the last win while no reel is spinning, plus a box with the
        // spin state, a bar, the spinning-reel count and the spin type.
        if (debugReelDisplay)
        {
            GUI.skin = debugUI;

            float boxSize = 130;
            //raw debug display

            if (slotsEngine.machine.finalCreditPayout > 0 && reelsSpinning == 0)
            {
                GUI.color = new Color(1, 1, 0.4f);
                GUI.Box(
                    new Rect(Screen.width / 2 - (boxSize / 2), Screen.height - 70, boxSize, 30), "WON: " + slotsEngine.machine.finalCreditPayout + "\n"
                    );
            }

            string state = string.Empty;
            // The bar grows with each state from Idle to EndOfSpin. Nudging has no case, so it
            // shows an empty bar in the previous GUI colour.
            switch (spinState)
            {
                case SpinState.Idle:
                    GUI.color = new Color(0.85f, 0.85f, 1);
                    state = "|";
                    break;
                case SpinState.Windup:
                    GUI.color = new Color(0.15f, 1, 1);
                    state = "███";
                    break;
                case SpinState.Spin:
                    GUI.color = new Color(0.15f, 1, 0.15f);
                    state = "███████";
                    break;
                case SpinState.EndOfSpin:
                    GUI.color = new Color(1, 1, 0.5f);
                    state = "███████████";
                    break;
            }

            string spinType = slotsEngine.machine.spinType.ToString();

            GUI.Box(
                    new Rect(Screen.width / 2 - (boxSize / 2), 80, boxSize, 160), spinState + "\n" + state + "\n" + (reelsSpinning > 0 ? reelsSpinning.ToString() : string.Empty) + "\n" + spinType
                    );
        }
    }

    #endregion
}
