/*
 * Runs one slot machine's spin cycle: a queued spin token is popped, reel stops are drawn from
 * strips into a reels-by-rows grid, and the grid is tallied into line or ways pays, scatter pays
 * and feature triggers that are summed, multiplied and logged. A spin needs three calls in this
 * order: RunMachineReelsSpinning draws and tallies, redrawing while an RNG-control goal is unmet;
 * RunMachineReelsStopped acts on the result, such as queuing free spins; RunMachinePayout settles
 * the payout, big-win flag and statistics. Subclasses supply reel strips, lines, payouts and
 * trigger counts in InitMachineData and may override any virtual step. The token stack, grid,
 * symbol counters and win arrays are instance state shared by every step, while the RNG-control
 * helpers read and update static counters on SlotsRNGGod, SlotsEngine and AdsWrapper.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Subclasses must set type, numberOfReels, numberOfRows, reelsData, lineStrings, payoutData and
/// the trigger counts inside InitMachineData, because the base constructor sizes every grid array
/// from them straight after that call.
/// </summary>
public abstract class SlotMachine
{
    /// <summary>
    /// Values start at 1 and run in declaration order, with blank lines not affecting the
    /// numbering, so each value is the index of its subclass in typeList; a new entry must be
    /// appended at the same position in both.
    /// </summary>
    public enum MachineType
    {
        ReelsOne = 1,
        Stacked,
        TumbleDeleted,
        BlazingSevens,
        FiveStar,
        Knight,
        Pyramid,
        Starburst,
        AtlantisCity,
        BirthdayParty,
        Plato,
        Werewolf,
        Casino,
        Chicken,
        FortunateWheel,
        WaysOne,
        MysteryStacks,

        Age1,
        Age2,
        Age3,
        Age4,

        WealthGod,
        GoldenDragon,
        FlamingPhoenix,
        ThunderBuffalo,
        SuperWoman,
        WomanDeluxe,
        DoubleDiamond,
        Pits,
        AdamEve,
        Werewolf2,
        MeltyReels,
        PhoenixDeluxe,
        TheFruit,
        CasinoDeluxe,
        Catapult,
        Supernova,
        Bees,
        Sharknado,
        MysteryStacks2,
        Vampire,
        Racetrack,
        BlazingFactory,
        SailingShip,
    }

    /// <summary>
    /// REGULAR and BASE share NORMAL's value 1, so they compare equal to NORMAL everywhere; NONE is
    /// what NextToken reports for an empty queue.
    /// </summary>
    public enum SpinType
    {
        NONE = 0,
        NORMAL = 1,
        BONUS = 2,
        FREESPIN = 3,
        RESPIN = 4,
        TOURNAMENT = 5,
        REGULAR = NORMAL,
        BASE = NORMAL,
    }

    /// <summary>
    /// Exposes the camera-space enum's NONE value under this class's name.
    /// </summary>
    public static class WinBoxLocationType { public const SymbolPositionManager.E_CAMERA_SPACE NONE = SymbolPositionManager.E_CAMERA_SPACE.NONE; }

    public MachineType type { get; protected set; }
    public int numberOfReels { get; protected set; }
    public int numberOfRows { get; protected set; }
    /// <summary>
    /// Strips are laid out in sets of numberOfReels: reel c of set s is at index c + s *
    /// numberOfReels, and visible row r of reel c shows strip[(stops[c] + r) % strip length].
    /// </summary>
    public string[][] reelsData { get; protected set; }
    /// <summary>
    /// Each line holds one row index per reel, so line l passes through row lineStrings[l][c] on
    /// reel c.
    /// </summary>
    public int[][] lineStrings { get; protected set; }
    public virtual int numberOfLines { get { return lineStrings.Length; } }

    public bool waysPay { get; protected set; }

    /// <summary>
    /// Strip position of each reel's top visible row; it is kept between spins, so nudges and the
    /// debug search move on from the previous stop.
    /// </summary>
    protected int[] stops;
    /// <summary>
    /// Visible grid indexed [reel, row]; the cells of a locked reel keep their previous symbols
    /// across spins.
    /// </summary>
    protected string[,] slotResults;
    /// <summary>
    /// Separate grid filled by RunOpponentTournamentSpin, so a simulated opponent spin never
    /// disturbs the player's result.
    /// </summary>
    protected string[,] opponentResults;
    public bool jackpotHit;

    /// <summary>
    /// Indexed by MachineType value, so slot 0 is null because the enum starts at 1; the order must
    /// follow the enum exactly or CreateMachine builds the wrong subclass.
    /// </summary>
    protected static Type[] typeList = { null,
        typeof(ReelsOneSlotMachine),
        typeof(StackedSlotMachine),
        null,
        typeof(BlazingSevensSlotMachine),
        typeof(FiveStarSlotMachine),
        typeof(KnightSlotMachine),
        typeof(PyramidSlotMachine),
        typeof(StarburstSlotMachine),
        typeof(AtlantisSlotMachine),
        typeof(BirthdaySlotMachine),
        typeof(PlatoSlotMachine),
        typeof(WerewolfSlotMachine),
        typeof(CasinoSlotMachine),
        typeof(ChickenSlotMachine),
        typeof(FortunateWheelSlotMachine),
        typeof(WaysOneSlotMachine),
        typeof(MysteryStacksSlotMachine),
        typeof(Age1SlotMachine),
        typeof(Age2SlotMachine),
        typeof(Age3SlotMachine),
        typeof(Age4SlotMachine),
        typeof(WealthGodSlotMachine),
        typeof(GoldenDragonSlotMachine),
        typeof(FlamingPhoenixSlotMachine),
        typeof(ThunderBuffaloSlotMachine),
        typeof(SuperWomanSlotMachine),
        typeof(WomanDeluxeSlotMachine),
        typeof(DoubleDiamondSlotMachine),
        typeof(PitsSlotMachine),
        typeof(AdamEveSlotMachine),
        typeof(Werewolf2SlotMachine),
        typeof(MeltyReelsSlotMachine),
        typeof(PhoenixDeluxeSlotMachine),
        typeof(TheFruitSlotMachine),
        typeof(CasinoDeluxeSlotMachine),
        typeof(CatapultSlotMachine),
        typeof(SupernovaSlotMachine),
        typeof(BeesSlotMachine),
        typeof(SharknadoSlotMachine),
        typeof(MysteryStacks2SlotMachine),
        typeof(VampireSlotMachine),
        typeof(RacetrackSlotMachine),
        typeof(BlazingFactorySlotMachine),
        typeof(SailingShipSlotMachine)
    };
    /// <summary>
    /// Activator uses the parameterless constructor, which runs the base constructor and with it
    /// the subclass's InitMachineData.
    /// </summary>
    public static SlotMachine CreateMachine(MachineType mt)
    {
        return (SlotMachine)Activator.CreateInstance(typeList[(int)mt]);
    }

    /// <summary>
    /// The collections are created before InitMachineData so the subclass can fill them there;
    /// since that call runs inside the base constructor, it sees the subclass's field initializers
    /// but nothing its own constructor body sets later.
    /// </summary>
    public SlotMachine()
    {
        payoutData = new Dictionary<string, int[]>();
        symbolFamilies = new Dictionary<string, string>();
        lineSymbols = new List<string>();
        allSymbols = new List<string>();

        // Default big-win threshold in multiples of the play price; InitMachineData runs after
        // this line, so a subclass can replace it there.
        bigWinFactor = 6M;
        InitMachineData();
        InitStructuresFromMachineData();
    }

    /// <summary>
    /// The selected line count, at least 1, which turns a per-line bet level into the price of one
    /// spin.
    /// </summary>
    public virtual decimal betBaseMult
    {
        get
        {
            return (decimal)Math.Max(lineLevelSelection, 1);
        }
    }
    /// <summary>
    /// Uses the line count stored on the spin's token, so scatter and feature pays scale with the
    /// whole bet of that spin while line pays scale only with the bet level.
    /// </summary>
    protected virtual decimal scatterPayoutMult { get { return (decimal)spinLineLevel; } }

    /// <summary>
    /// Example: bet level 2 with 20 lines selected costs 40.
    /// </summary>
    public decimal currentPlayPrice { get { return SlotsEngine.betLevelSelection * betBaseMult; } }
    public decimal PlayPriceForBetLevel(decimal betLevel)
    {
        return betLevel * betBaseMult;
    }

    /// <summary>
    /// Maps a symbol key to pays indexed by match count minus 2, so entry 0 is two of a kind and
    /// entry 1 three. Line keys may also carry one wild code suffix per wild in the run, falling
    /// back to the bare symbol when that longer key is absent.
    /// </summary>
    public Dictionary<string, int[]> payoutData { get; protected set; }
    /// <summary>
    /// Maps each symbol to the family it pays as; after init every payout key the subclass did not
    /// map points to itself.
    /// </summary>
    public Dictionary<string, string> symbolFamilies { get; protected set; }
    /// <summary>
    /// The numeric strip symbols, sorted as strings.
    /// </summary>
    public List<string> lineSymbols { get; protected set; }
    public List<string> allSymbols { get; protected set; }

    public decimal hitrateAvg { get; protected set; }

    /// <summary>
    /// Needs to be at least 2, because the trigger pay is read at index count minus 2.
    /// </summary>
    public int freespinSymbolsToTrigger { get; protected set; }
    public decimal freespinHitrate { get; protected set; }
    public decimal freespinRTP { get; protected set; }

    public int minigameSymbolsToTrigger { get; protected set; }
    public decimal minigameHitrate { get; protected set; }
    public decimal minigameRTP { get; protected set; }

    public int[][] stairwayData { get; protected set; }
    public string freespinSymbolInfo { get; protected set; }
    public string minigameSymbolInfo { get; protected set; }

    private static bool easyJackpot = false;
    /// <summary>
    /// Static, so one setting applies to every machine at once.
    /// </summary>
    public static bool EasyJackpotHack { get { return easyJackpot; } set { easyJackpot = value; } }
    
    /// <summary>
    /// Counts every queued token of the given type, not only the top one; the token of the spin in
    /// progress has already been popped and is not counted.
    /// </summary>
    public int GetTokenCount(SpinType st)
    {
        int a = 0;
        foreach (Token t in tokens)
        {
            if (t.spinType == st)
            {
                a++;
            }
        }
        return a;
    }

    /// <summary>
    /// Last in, first out: tokens pushed during a spin, such as won free spins, are played before
    /// anything that was queued earlier.
    /// </summary>
    protected Stack<Token> tokens = new Stack<Token>();
    /// <summary>
    /// Snapshot of how one queued spin is played, taken when it is pushed, so later bet or line
    /// changes do not reach it.
    /// </summary>
    public class Token
    {
        public SpinType spinType;
        public decimal betLevel = 1M;
        public int lineLevel = 1;
        public Token(SpinType st, decimal bl, int ll)
        {
            spinType = st;
            betLevel = bl;
            lineLevel = ll;
        }
    }
    /// <summary>
    /// Pushes count identical tokens carrying the current line selection; a count of zero or less
    /// pushes nothing.
    /// </summary>
    public void InsertToken(SpinType st, decimal bl, int count = 1)
    {
        for (; count > 0; count--)
        {
            tokens.Push(new Token(st, bl, lineLevelSelection));
        }
    }
    /// <summary>
    /// Peeks without consuming and returns NONE for an empty queue; SetFinalPayout and LogSample
    /// use it to look ahead at the following spin.
    /// </summary>
    public SpinType NextToken()
    {
        return tokens.Count > 0 ? tokens.Peek().spinType : SpinType.NONE;
    }
    public decimal NextTokenBetLevel()
    {
        return tokens.Count > 0 ? tokens.Peek().betLevel : 1M;
    }

    public SpinType spinType { get; protected set; }
    public decimal spinBetLevel { get; protected set; }
    public int spinLineLevel { get; protected set; }
    public int lineLevelSelection { get; protected set; }
    /// <summary>
    /// Ignored while the engine locks bet selection. The modulo wraps above the line count and Max
    /// keeps at least 1: with 20 lines, 21 becomes 0 and then 1, and 0 also becomes 1, so
    /// decrementing from 1 stays at 1 instead of wrapping to 20.
    /// </summary>
    public void SetLineLevel(int lev)
    {
        if (SlotsEngine.Instance.betSelectionLocked)
            return;
        lineLevelSelection = Math.Max(lev % (numberOfLines + 1), 1);
        // Each display is refreshed only when its singleton currently exists.
        if (TotalBetLabel.Instance != null)
        {
            TotalBetLabel.Instance.UpdateTotalBet();
        }
        if (BetControls.Instance != null)
        {
            BetControls.Instance.SetText();
        }
        if (LinesButton.Instance != null)
        {
            LinesButton.Instance.UpdateLinesLabel();
        }
    }
    public void IncrementLines()
    {
        SetLineLevel(lineLevelSelection + 1);
    }
    public void DecrementLines()
    {
        SetLineLevel(lineLevelSelection - 1);
    }

    /// <summary>
    /// Locked reels keep their previous cells in SetSlotResults, and locked reels and cells are
    /// skipped by AddGameFeatureSymbol.
    /// </summary>
    public bool[] reelsLocked { get; protected set; }
    public bool[,] symbolsLocked { get; protected set; }
    /// <summary>
    /// A non-zero step moves that reel from its previous stop instead of drawing a new one.
    /// </summary>
    public int[] reelNudgeSteps { get; protected set; }
    public bool nudging { get; protected set; }

    /// <summary>
    /// Cleared per spin in SetSlotResults; the tally steps and symbol helpers only set flags, so
    /// flags from earlier tallies in the same spin remain.
    /// </summary>
    public bool[,] slotWinningSymbols { get; protected set; }
    /// <summary>
    /// Kept in step with slotResults by SetSlotResults and SetSymbol; numRubySymbols counts
    /// SYMBOL_XP cells.
    /// </summary>
    public int numScatterSymbols { get; protected set; }
    public int numFreespinSymbols { get; protected set; }
    public int numMinigameSymbols { get; protected set; }
    public int numWildSymbols { get; protected set; }
    public int numRubySymbols { get; protected set; }

    public enum ReelSpinEffect
    {
        NORMAL = 0,
        ANTICIPATE_WHEN_REACHED,
        ANTICIPATE_LINKED,
        ANTICIPATE_ON_SPIN,
        SPECIAL_WHEN_REACHED,
        SPECIAL_LINKED,
        SPECIAL_ON_SPIN
    };
    /// <summary>
    /// Reset to NORMAL for every reel in SetSlotResults; AddJackpotSymbols may set the last reel to
    /// anticipate.
    /// </summary>
    public ReelSpinEffect[] reelSpinEffects { get; protected set; }

    // hold some info used for animation of the reel display
    public bool[,] excitedSymbols { get; protected set; }

    public bool[] reelsExpanding { get; protected set; }
    public int[] rowToExpandFrom { get; protected set; }
    public bool isAnyReelExpanding { get; protected set; }

    /// <summary>
    /// In line mode one pay per line; in ways mode the first entries hold one pay per winning start
    /// symbol, filled from index 0, and the rest stay zero.
    /// </summary>
    public decimal[] lineCreditValues { get; protected set; }
    /// <summary>
    /// For each line, the row on each reel that is part of its winning run, or -1 past the run's
    /// end.
    /// </summary>
    public List<int[]> lineWinningSymbols { get; protected set; }
    /// <summary>
    /// One grid per possible start symbol; reel 0 offers at most numberOfRows distinct symbols,
    /// which is why that many are created.
    /// </summary>
    public List<bool[,]> waysWinningSymbols { get; protected set; }

    public bool[,] scatterWinningSymbols { get; protected set; }
    public decimal scatterCreditValue { get; protected set; }
    public decimal jackpotCreditValue { get; protected set; }
    public decimal freespinHitCreditValue { get; protected set; }
    public decimal minigameHitCreditValue { get; protected set; }
    public decimal minigameCreditValue { get; set; }

    /// <summary>
    /// Indexes of lines whose run covered every reel.
    /// </summary>
    public List<int> fullWinningLines { get; protected set; }

    /// <summary>
    /// Set to 10 by any trigger, including a retrigger during free spins; ActuateResults queues
    /// that many tokens.
    /// </summary>
    public int freespinsGained { get; protected set; }
    public bool freespinFeatureTriggered { get; set; }
    public bool minigameFeatureTriggered { get; protected set; }
    /// <summary>
    /// Reset to 1 by each Tally and applied to the whole CalcPayout sum.
    /// </summary>
    public decimal creditWinningsMult { get; set; }

    /// <summary>
    /// Powers of two so helpers can OR goals together, with NATURAL as 0 adding nothing.
    /// TestRNGControl tests only the first set goal in the order TARGET_RANGE, GUARANTEE_HIT,
    /// DESIRE_MISS, DESIRE_HIT, and applies FORCE_LOSS on top.
    /// </summary>
    protected enum SpinControl
    {
        NATURAL = 0,
        DESIRE_FREESPIN = 1,
        DESIRE_MINIGAME = 2,
        DESIRE_HIT = 4,
        DESIRE_NO_MINIGAME = 8,
        DESIRE_NO_FREESPIN = 16,
        DESIRE_MISS = 32,
        FORCE_LOSS = 64,
        GUARANTEE_HIT = 128,
        TARGET_RANGE = 256,
    }
    /// <summary>
    /// Loop counter for RunMachineReelsSpinning: the draw repeats while it is zero or more, and -1
    /// keeps the current result.
    /// </summary>
    protected int rngRetriesLeft;
    /// <summary>
    /// Inclusive payout bounds for TARGET_RANGE, set by whichever control helper last returned that
    /// goal.
    /// </summary>
    protected decimal rngTargetRangeLow;
    protected decimal rngTargetRangeHigh;
    protected SpinControl control;


    public decimal finalCreditPayout { get; protected set; }
    public decimal lastWin { get; protected set; }
    public bool bigWin { get; protected set; }
    public decimal bigWinFactor { get; protected set; }

    /// <summary>
    /// Summed over a free-spin round and cleared by PrepMachine on the first spin that is not a
    /// free spin.
    /// </summary>
    public decimal totalFreespinPayout { get; protected set; }
    public decimal totalRespinPayout { get; protected set; }
    /// <summary>
    /// Length of the current round, reused by RetryFreespins and runFreespinFtuxControl.
    /// </summary>
    public int startingFreespinCount { get; protected set; }
    public int freespinRetryCount { get; protected set; }

    public bool anyFeatureHit { get; protected set; }

    //fun data
    protected decimal sampleStatSpend;
    protected int sampleStatSpendCount;
    /// <summary>
    /// Payout-to-spend bounds paired by index with sampleStatCounts, both 28 long.
    /// </summary>
    protected decimal[] sampleStatThresholds = { 0.1M, 0.2M, 0.3M, 0.4M, 0.5M, 0.6M, 0.7M, 0.8M, 0.9M, 1M, 1.2M, 1.4M, 1.6M, 1.8M, 2M, 2.5M, 3M, 4M, 5M, 7M, 10M, 15M, 20M, 30M, 40M, 60M, 80M, 100M };

    /// <summary>
    /// Winnings of a paid spin and every spin chained after it, collected until the token queue
    /// empties.
    /// </summary>
    protected decimal sampleStatResult;
    protected int[] sampleStatCounts = new int[28];

    /// <summary>
    /// MG counters cover main-game spins and FG counters free spins; PriTrigs counts free-spin
    /// triggers, SecTrigs minigame triggers, and SecWin holds minigame winnings kept apart from the
    /// rest.
    /// </summary>
    public decimal sampleSpend { get; protected set; }
    public int sampleMG_Spins { get; protected set; }
    public int sampleMG_Hits { get; protected set; }
    public decimal sampleMG_Win { get; protected set; }
    public int sampleMG_PriTrigs { get; protected set; }
    public int sampleMG_SecTrigs { get; protected set; }
    public decimal sampleMG_SecWin { get; protected set; }
    public int sampleMG_Respins { get; protected set; }
    public int sampleMG_RespinHits { get; protected set; }
    public decimal sampleMG_RespinWin { get; protected set; }
    public int sampleMG_RespinPriTrigs { get; protected set; }
    public int sampleMG_RespinSecTrigs { get; protected set; }
    public decimal sampleMG_RespinSecWin { get; protected set; }
    public int sampleFG_Spins { get; protected set; }
    public int sampleFG_Hits { get; protected set; }
    public decimal sampleFG_Win { get; protected set; }
    public int sampleFG_PriTrigs { get; protected set; }
    public int sampleFG_SecTrigs { get; protected set; }
    public decimal sampleFG_SecWin { get; protected set; }
    public int sampleFG_Respins { get; protected set; }
    public int sampleFG_RespinHits { get; protected set; }
    public decimal sampleFG_RespinWin { get; protected set; }
    public int sampleFG_RespinPriTrigs { get; protected set; }
    public int sampleFG_RespinSecTrigs { get; protected set; }
    public decimal sampleFG_RespinSecWin { get; protected set; }
    public string debugBreakdown { get; protected set; }

    /// <summary>
    /// Must set the reel, line and payout data that InitStructuresFromMachineData reads immediately
    /// after it.
    /// </summary>
    protected abstract void InitMachineData();

    //helper functions
    public virtual bool IsLineSymbol(string symbol)
    {
        return lineSymbols.Contains(symbol);
    }
    public virtual bool IsWild(string symbol)
    {
        // Subclasses can widen this to more wild codes; line evaluation and ways counting ask it
        // instead of comparing codes themselves.
        return symbol == SYMBOL_WILD;
    }
    public virtual bool IsSymbolAvailable(string symbol)
    {
        return allSymbols.Contains(symbol);
    }
    public virtual string RandomLineSymbol()
    {
        // The last valid index is passed as the upper bound of the range.
        return lineSymbols[RandomSet.singleInRange(0, lineSymbols.Count - 1)];
    }

    /// <summary>
    /// Two-letter codes for special symbols; every line symbol is numeric instead, which is how
    /// InitSymbols tells the two apart.
    /// </summary>
    public static string SYMBOL_WILD = "wi";
    public static string SYMBOL_SCATTER = "sc";
    public static string SYMBOL_FREESPIN = "bo";
    public static string SYMBOL_MINIGAME = "mg";
    public static string SYMBOL_KEY = "ky";
    public static string SYMBOL_POWER = "pu";
    public static string SYMBOL_BIBLE = "bi";
    public static string SYMBOL_XP = "xp";
    public static string SYMBOL_SPECIAL = "sp";
    public static string SYMBOL_JACKPOT = "jp";

    /// <summary>
    /// One generator shared by all machines; here only calcMinigameWinnings reads it, while reel
    /// draws go through RandomSet.
    /// </summary>
    public static System.Random rand = new System.Random();

    /// <summary>
    /// Runs once from the constructor after InitMachineData; every array is sized from
    /// numberOfReels, numberOfRows and numberOfLines, so those sizes cannot change later without
    /// running it again.
    /// </summary>
    protected void InitStructuresFromMachineData()
    {
        spinType = SpinType.NONE;
        // The full line count is selected by default.
        lineLevelSelection = numberOfLines;

        stops = new int[numberOfReels];
        reelsLocked = new bool[numberOfReels];
        symbolsLocked = new bool[numberOfReels, numberOfRows];
        reelNudgeSteps = new int[numberOfReels];
        nudging = false;
        slotResults = new string[numberOfReels, numberOfRows];
        opponentResults = new string[numberOfReels, numberOfRows];
        slotWinningSymbols = new bool[numberOfReels, numberOfRows];
        scatterWinningSymbols = new bool[numberOfReels, numberOfRows];
        reelSpinEffects = new ReelSpinEffect[numberOfReels];
        excitedSymbols = new bool[numberOfReels, numberOfRows];

        lineCreditValues = new decimal[numberOfLines];
        lineWinningSymbols = new List<int[]>();
        for (int p = 0; p < numberOfLines; p++)
        {
            int[] array = new int[this.numberOfReels];
            lineWinningSymbols.Add(array);
        }

        waysWinningSymbols = new List<bool[,]>();
        for (int w = 0; w < numberOfRows; w++)
        {
            bool[,] array = new bool[numberOfReels, numberOfRows];
            waysWinningSymbols.Add(array);
        }

        for (int r = 0; r < numberOfReels; r++)
        {
            reelsLocked[r] = false;
            reelNudgeSteps[r] = 0;
            for (int rr = 0; rr < numberOfRows; rr++)
            {
                symbolsLocked[r, rr] = false;
            }
        }
        fullWinningLines = new List<int>();
        reelsExpanding = new bool[numberOfReels];
        for (int r = 0; r < numberOfReels; r++)
        {
            reelsExpanding[r] = false;
        }
        rowToExpandFrom = new int[numberOfReels];
        isAnyReelExpanding = false;

        // The XP and jackpot codes are appended after InitSymbols has sorted, so SetSymbol accepts
        // them even when no strip holds them, and they stay out of lineSymbols.
        InitSymbols();
        allSymbols.Add(SYMBOL_XP);
        allSymbols.Add(SYMBOL_JACKPOT);
        // Gives each payout key a family of its own unless the subclass set one, so the family
        // comparison in line evaluation has an entry to read.
        foreach (string s in payoutData.Keys)
        {
            if (!symbolFamilies.ContainsKey(s))
            {
                symbolFamilies.Add(s, s);
            }
        }

        // Draws a starting grid from random stops so the display has symbols before the first
        // spin.
        SetSlotResults();

        ResetSampling();

        debugBreakdown = string.Empty;
    }
    /// <summary>
    /// Collects each distinct strip symbol, and only those that parse as integers become line
    /// symbols. Sort uses string order, so 1, 10, 2 is the order for those three, and that order
    /// fixes which symbols an index range in AddLineWin covers.
    /// </summary>
    protected virtual void InitSymbols()
    {
        foreach (string[] a in reelsData)
        {
            foreach (string s in a)
            {
                if (!allSymbols.Contains(s))
                {
                    allSymbols.Add(s);
                    int parsed;
                    if (int.TryParse(s, out parsed))
                        lineSymbols.Add(s);
                }
            }
        }
        allSymbols.Sort();
        lineSymbols.Sort();
    }

    /// <summary>
    /// With no token, or a NONE token, nothing is drawn and the previous result stays. Each pass
    /// rebuilds the grid with PrepMachine and SetSlotResults and tallies it again, so the kept
    /// result is the last pass, and AddNearMisses only changes that kept result.
    /// </summary>
    public virtual void RunMachineReelsSpinning()
    {
        if (!LoadNextToken())
        {
            return;
        }
        AnalyzeRNGControl();

        //try to get a result that satisfies the spintype's requirements
        do
        {
            PrepMachine();
            // When the engine's fixed-result flag is on, each reel is moved by a forward search
            // for the chosen symbol instead of a random draw.
            SetSlotResults(SlotsEngine.Instance.debugForceFixed ? SlotsEngine.Instance.debugFixedResults : null);

            // Tournament spins lose their free-spin and minigame symbols before the tally, so
            // neither feature can trigger.
            if (spinType == SpinType.TOURNAMENT)
            {
                WipeBonusSymbols();
            }
            Tally();
            TestRNGControl();
        }
        while (rngRetriesLeft >= 0);

        AddNearMisses();
    }
    /// <summary>
    /// Must run after the reels stop and before RunMachinePayout, because free spins queued here
    /// are what the payout step's look-ahead then sees.
    /// </summary>
    public virtual void RunMachineReelsStopped()
    {
        ActuateResults();
    }
    /// <summary>
    /// Order matters: SetBigWin and the loggers read finalCreditPayout, which SetFinalPayout sets
    /// first.
    /// </summary>
    public virtual void RunMachinePayout()
    {
        SetFinalPayout();
        SetBigWin();
        LogHistory();
        LogSample();
        ConstructBreakdown();
    }


    /// <summary>
    /// Which reel set the strips are read from; PrepMachine resets it to 0 every pass, so a
    /// subclass choosing another set must do so after that.
    /// </summary>
    protected int currentReelData;

    /// <summary>
    /// Pops the token and copies its bet and line levels into the spin fields, which stay fixed for
    /// the whole spin; a NONE token is consumed and the spin is refused.
    /// </summary>
    protected virtual bool LoadNextToken()
    {
        if (tokens.Count == 0)
        {
            return false;
        }

        Token t = tokens.Pop();
        spinType = t.spinType;
        spinBetLevel = t.betLevel;
        spinLineLevel = t.lineLevel;
        if (spinType == SpinType.NONE)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Each spin starts with no goal and no retries. A normal spin gets one retry and collects
    /// goals from every helper in turn; each may also set retries and a target range, so the last
    /// helper to set them wins, and a forced debug loss replaces every goal. Free spins only get
    /// the free-spin control, outside one umbrella game.
    /// </summary>
    protected virtual void AnalyzeRNGControl()
    {
        control = SpinControl.NATURAL;
        rngRetriesLeft = -1;
        if (SlotsEngine.Instance.debugForceFixed)
            return;

        if (spinType == SpinType.NORMAL)
        {
            rngRetriesLeft = 1;
            
            control |= checkEarlySessionControl();
            control |= runFTUX();
            control |= runRNGBoost();
            control |= runBigWin();
            control |= runAdBoosts();
            control |= runDebugOverrides();

            if (SlotsEngine.Instance.debugForceLoss)
            {
                control = SpinControl.FORCE_LOSS;
            }
        }
        else if (spinType == SpinType.FREESPIN)
        {
            if (SlotsApp.umbrellaGame != UmbrellaGames.GameNames.MYSTIC_MISSIONS)
            {
                control |= runFreespinFtuxControl();
            }
        }
    }
    /// <summary>
    /// Runs at the top of every retry pass, so per-spin totals start from zero on each draw.
    /// Free-spin totals survive only through free spins, and respin totals only through respins.
    /// </summary>
    protected virtual void PrepMachine()
    {
        currentReelData = 0;
        finalCreditPayout = 0;
        anyFeatureHit = false;
        jackpotCreditValue = 0;

        if (spinType != SpinType.FREESPIN)
        {
            totalFreespinPayout = 0;
            startingFreespinCount = 0;
            if (freespinRetryCount > 0)
            {
                // Records that a retried round has finished, which stops the retry branch of
                // runFreespinFtuxControl from applying to later rounds.
                PlayerPrefs.SetInt("got_retry_bonus", 1);
            }
            freespinRetryCount = 0;
        }

        if (spinType != SpinType.RESPIN)
        {
            totalRespinPayout = 0;
        }
    }
    /// <summary>
    /// For each reel the stop comes from a nudge, a debug search or a fresh random draw, in that
    /// order of priority; unlocked cells are then read from the strip, every cell is counted, and
    /// its win flags are cleared.
    /// </summary>
    protected virtual void SetSlotResults(string[] debugResults = null)
    {
        numWildSymbols = numMinigameSymbols = numFreespinSymbols = numScatterSymbols = numRubySymbols = 0;

        for (int c = 0; c < numberOfReels; c++)
        {
            string[] reelData = reelsData[c + currentReelData * numberOfReels];
            if (reelNudgeSteps[c] != 0)
            {
                // Adding the strip length keeps a negative step from going below zero: length 20,
                // stop 1, step -3 gives (1 - 3 + 20) % 20 = 18.
                stops[c] = (stops[c] + reelNudgeSteps[c] + reelData.Length) % reelData.Length;
            }
            else if (debugResults != null && c < debugResults.Length && debugResults[c] != null)
            {

                //NUDGE THE REEL TOWARDS DEBUGRESULT
                int dist = 0;
                while (dist < reelData.Length)
                {
                    if (reelData[(stops[c] + lineStrings[0][c] + dist) % reelData.Length] == debugResults[c])
                        break;
                    dist++;
                }
                // The symbol is not on the strip, so a random offset is used instead.
                if (dist == reelData.Length)
                {
                    //couldn't find the symbol
                    dist = RandomSet.singleInRange(0, dist - 1);
                }
                stops[c] = (stops[c] + dist) % reelData.Length;
            }
            else
            {
                stops[c] = RandomSet.singleInRange(0, reelData.Length - 1);
            }


            for (int r = 0; r < numberOfRows; r++)
            {
                // Locked reels keep their cells, but those cells are still counted below.
                if (!reelsLocked[c])
                {
                    slotResults[c, r] = reelData[(r + stops[c]) % reelData.Length];
                }

                if (slotResults[c, r] == SYMBOL_SCATTER)
                {
                    numScatterSymbols++;
                }
                if (slotResults[c, r] == SYMBOL_FREESPIN)
                {
                    numFreespinSymbols++;
                }
                if (slotResults[c, r] == SYMBOL_MINIGAME)
                {
                    numMinigameSymbols++;
                }
                if (slotResults[c, r] == SYMBOL_WILD)
                {
                    numWildSymbols++;
                }
                if (slotResults[c, r] == SYMBOL_XP)
                {
                    numRubySymbols++;
                }

                slotWinningSymbols[c, r] = false;
                scatterWinningSymbols[c, r] = false;
                excitedSymbols[c, r] = false;
            }

            reelSpinEffects[c] = ReelSpinEffect.NORMAL;
        }
    }

    /// <summary>
    /// Checks only the visible rows of one reel.
    /// </summary>
    public virtual bool HasSymbolInReel(string symbolType, int reelNumber)
    {
        for (int c = 0; c < numberOfRows; c++)
        {
            if (slotResults[reelNumber, c] == symbolType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Line or ways pays are tallied first, and SetMultiplier resets to 1 before the near-hit step,
    /// so a subclass sets any multiplier in its SetMultiplier override or after Tally returns.
    /// </summary>
    public virtual void Tally()
    {
        TallyLines();
        TallyScatter();
        TallyFreespinFeature();
        TallyMinigameFeature();
        SetMultiplier();

        SetNearHit();
    }
    /// <summary>
    /// Lines at or beyond the spin's line level pay nothing.
    /// </summary>
    protected virtual void TallyLines()
    {
        fullWinningLines.Clear();
        if (waysPay)
        {
            TallyWays();
        }
        else
        {
            for (int l = 0; l < numberOfLines; l++)
            {
                lineCreditValues[l] = l < spinLineLevel ? GetLineValue(lineStrings[l], lineWinningSymbols[l]) : 0;
            }
        }
    }
    /// <summary>
    /// Walks one line from reel 0 and stops at the first cell that is neither a line symbol nor
    /// wild, so scatters and features end a run. Leading wilds take on the first real symbol, and
    /// later real symbols must equal it or share its family. Example with separate families: wi, 3,
    /// 3, 5 gives symbol 3, one wild and a run of 3, paying entry 1 of key 3wi times the bet level,
    /// or of key 3 when 3wi is absent.
    /// </summary>
    protected virtual decimal GetLineValue(int[] line, int[] winningSymbols)
    {
        decimal value = 0;
        string sym = slotResults[0, line[0]];
        for (int c = 0; c < numberOfReels; c++)
        {
            // Reset to -1 first so a losing line reports no positions.
            winningSymbols[c] = -1;
        }
        if (!IsLineSymbol(sym) && !IsWild(sym))
        {
            return 0;
        }

        int i = 1;
        int numWild = 0;
        if (IsWild(sym))
        {
            sym = SYMBOL_WILD;
            numWild++;
        }

        for (; i < numberOfReels; i++)
        {
            string symNext = slotResults[i, line[i]];
            if (!IsLineSymbol(symNext) && !IsWild(symNext))
            {
                break;
            }
            //wild - wild consecutive are matches
            //line - line should always match
            //wild - line always match

            if (IsWild(symNext))
            {
                numWild++;
            }
            else if (symNext == sym || IsWild(sym))
            {
                sym = symNext;
            }
            else if (symbolFamilies[symNext] == symbolFamilies[sym])
            {
                // The run continues under the family key, so a mixed run inside one family pays
                // from the family's entry.
                sym = symbolFamilies[sym];
            }
            else
            {
                break;
            }
        }
        // A single symbol never pays, since the pay table starts at two of a kind.
        if (i > 1)
        {
            string payoutKey = sym;

            for (int w = 0; w < numWild; w++)
            {
                payoutKey += SYMBOL_WILD;
            }
            if (!payoutData.ContainsKey(payoutKey))
            {
                payoutKey = sym;
            }

            // The run length picks the pay index, and an all-wild run keeps SYMBOL_WILD as its
            // key.
            value = payoutData[payoutKey][i - 2] * spinBetLevel;
        }
        // A zero pay marks no cells, so a run shorter than the first nonzero entry stays
        // unflagged.
        if (value > 0)
        {
            for (int c = 0; c < i; c++)
            {
                slotWinningSymbols[c, line[c]] = true;
                winningSymbols[c] = line[c];
            }
            if (i == numberOfReels)
            {
                //add to the winning lines
                for (int j = 0; j < lineStrings.Length; j++)
                {
                    if (lineStrings[j] == line)
                    {
                        fullWinningLines.Add(j);
                    }
                }
            }
        }
        return value;
    }
    /// <summary>
    /// Counts scatters anywhere on the grid. Example: 3 scatters with scatter entry 1 of 5, bet
    /// level 2 and 20 lines pay 5 * 2 * 20 = 200.
    /// </summary>
    protected virtual void TallyScatter()
    {
        scatterCreditValue = 0;
        if (numScatterSymbols < 2)
        {
            return;
        }

        scatterCreditValue = payoutData[SYMBOL_SCATTER][numScatterSymbols - 2] * spinBetLevel * scatterPayoutMult;

        if (scatterCreditValue > 0)
        {
            for (int r = 0; r < numberOfReels; r++)
            {
                for (int rr = 0; rr < numberOfRows; rr++)
                {
                    if (slotResults[r, rr] == SYMBOL_SCATTER)
                    {
                        slotWinningSymbols[r, rr] = scatterWinningSymbols[r, rr] = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// During free spins a trigger still awards 10 more spins and the trigger pay, but the trigger
    /// flag is cleared, so the round's start count, anyFeatureHit and the big-win check are
    /// unchanged.
    /// </summary>
    protected virtual void TallyFreespinFeature()
    {
        freespinHitCreditValue = freespinsGained = 0;

        freespinFeatureTriggered = numFreespinSymbols >= freespinSymbolsToTrigger;

        if (freespinFeatureTriggered)
        {
            if (spinType == SpinType.FREESPIN) //no refreshing on freespins
            {
                freespinFeatureTriggered = false;
            }

            freespinsGained = 10;
            freespinHitCreditValue = payoutData[SYMBOL_FREESPIN][numFreespinSymbols - 2] * spinBetLevel * scatterPayoutMult;
            for (int r = 0; r < numberOfReels; r++)
            {
                for (int rr = 0; rr < numberOfRows; rr++)
                {
                    if (slotResults[r, rr] == SYMBOL_FREESPIN)
                    {
                        slotWinningSymbols[r, rr] = scatterWinningSymbols[r, rr] = true;
                    }
                }
            }

            anyFeatureHit |= freespinFeatureTriggered;
        }
    }
    /// <summary>
    /// Also clears minigameCreditValue, so a minigame's winnings must be set after the spin's last
    /// Tally.
    /// </summary>
    protected virtual void TallyMinigameFeature()
    {
        minigameCreditValue = minigameHitCreditValue = 0;

        minigameFeatureTriggered = numMinigameSymbols >= minigameSymbolsToTrigger;
        if (minigameFeatureTriggered)
        {
            minigameHitCreditValue = payoutData[SYMBOL_MINIGAME][numMinigameSymbols - 2] * spinBetLevel * scatterPayoutMult;
            for (int r = 0; r < numberOfReels; r++)
            {
                for (int rr = 0; rr < numberOfRows; rr++)
                {
                    if (slotResults[r, rr] == SYMBOL_MINIGAME)
                    {
                        slotWinningSymbols[r, rr] = scatterWinningSymbols[r, rr] = true;
                    }
                }
            }
            anyFeatureHit |= minigameFeatureTriggered;
        }
    }
    /// <summary>
    /// Each distinct line symbol on reel 0 starts one group, and wilds match it on every reel, reel
    /// 0 included; the way count is the product of matches per reel up to the first reel with none.
    /// Example with 3 rows: symbol 4 plus a wild on reel 0 gives 2, one 4 on reel 1 gives 1, none
    /// on reel 2 stops at 2 reels, so it pays entry 0 of key 4 times 2 times the bet level.
    /// </summary>
    protected virtual void TallyWays()
    {
        for (int l = 0; l < lineCreditValues.Length; l++)
        {
            lineCreditValues[l] = 0;

            for (int r = 0; r < numberOfReels; r++)
            {
                for (int rr = 0; rr < numberOfRows; rr++)
                {
                    waysWinningSymbols[l][r, rr] = false;
                }
            }
        }

        int usedLines = 0;
        List<string> startTokens = new List<string>();
        //start lines
        for (int r = 0; r < numberOfRows; r++)
        {
            if (IsLineSymbol(slotResults[0, r]) && !startTokens.Contains(slotResults[0, r]))
            {
                startTokens.Add(slotResults[0, r]);
            }
        }

        foreach (string sym in startTokens)
        {
            int a = 0;
            int reelnum = 0;
            for (; reelnum < numberOfReels; reelnum++)
            {
                int b = 0;
                for (int rr = 0; rr < numberOfRows; rr++)
                {
                    if (slotResults[reelnum, rr] == sym || IsWild(slotResults[reelnum, rr]))
                    {
                        b++;
                    }
                }
                if (b == 0)
                {
                    break;
                }
                // a is 0 only before the first reel, because a reel with no match has already
                // broken the loop.
                a = a == 0 ? b : a * b;
            }
            // Needs the start symbol in payoutData and a nonzero pay at the reached length.
            if (reelnum > 1 && payoutData[sym][reelnum - 2] > 0)
            {
                lineCreditValues[usedLines] = (payoutData[sym][reelnum - 2] * a) * spinBetLevel;

                for (int r = 0; r < reelnum; r++)
                {
                    for (int rr = 0; rr < numberOfRows; rr++)
                    {
                        if (slotResults[r, rr] == sym || IsWild(slotResults[r, rr]))
                        {
                            slotWinningSymbols[r, rr] = waysWinningSymbols[usedLines][r, rr] = true;
                        }
                    }
                }

                usedLines++;
            }
        }
    }

    protected virtual void SetMultiplier()
    {
        creditWinningsMult = 1;
    }
    /// <summary>
    /// Compounds until the next Tally: factors 2 then 3 give 6.
    /// </summary>
    public virtual void IncreaseMultiplier(decimal factor)
    {
        creditWinningsMult *= factor;
    }
    protected virtual void SetNearHit()
    {
    }

    /// <summary>
    /// A met goal sets the counter to 0 and the closing decrement ends the loop; an unmet goal
    /// spends one retry, so with one retry a missed DESIRE_HIT redraws once and keeps that result.
    /// GUARANTEE_HIT adds one back on a miss, so it redraws without limit until a win or feature.
    /// FORCE_LOSS adds one back on a win, so only losing passes spend retries and, from one retry,
    /// the loop ends after the second losing pass.
    /// </summary>
    protected virtual void TestRNGControl()
    {
        if (control == SpinControl.NATURAL)
        {
            rngRetriesLeft = -1;
        }
        if (rngRetriesLeft <= -1)
        {
            return;
        }

        // A feature trigger counts as a win even when it pays nothing.
        decimal res = CalcPayout();
        bool anyWin = res > 0 || anyFeatureHit;

        if ((control & SpinControl.TARGET_RANGE) > 0)
        {
            if (res >= rngTargetRangeLow && res <= rngTargetRangeHigh)
            {
                rngRetriesLeft = 0;
            }
        }
        else if ((control & SpinControl.GUARANTEE_HIT) > 0)
        {
            if (anyWin)
            {
                rngRetriesLeft = 0;
            }
            else
            {
                rngRetriesLeft++;
            }
        }
        else if ((control & SpinControl.DESIRE_MISS) > 0)
        {
            if (!anyWin)
            {
                rngRetriesLeft = 0;
            }
        }
        else if ((control & SpinControl.DESIRE_HIT) > 0 && anyWin)
        {
            rngRetriesLeft = 0;
        }

        if ((control & SpinControl.FORCE_LOSS) > 0)
        {
            if (anyWin)
            {
                rngRetriesLeft++;
            }
        }

        rngRetriesLeft--;
    }
    protected virtual void AddNearMisses()
    {
    }

    /// <summary>
    /// Free spins go on top of the stack at this spin's bet level; only a fresh trigger, not a
    /// retrigger during free spins, restarts the round's count and its retry allowance.
    /// </summary>
    protected virtual void ActuateResults()
    {
        if (freespinsGained > 0)
        {
            InsertToken(SpinType.FREESPIN, spinBetLevel, freespinsGained);
        }

        if (freespinFeatureTriggered)
        {
            startingFreespinCount = freespinsGained;
            freespinRetryCount = 0;
        }
    }
    /// <summary>
    /// Example: lines worth 40 plus a scatter of 200 with multiplier 2 give 480;
    /// minigameCreditValue is part of the sum, so a minigame settled after Tally must set it before
    /// the payout step.
    /// </summary>
    protected virtual decimal CalcPayout()
    {
        decimal mul = 0;
        foreach (decimal v in lineCreditValues)
        {
            mul += v;
        }

        mul += scatterCreditValue;
        mul += freespinHitCreditValue;
        mul += minigameHitCreditValue;
        mul += minigameCreditValue;
        mul += jackpotCreditValue;

        mul *= creditWinningsMult;

        return mul;
    }
    /// <summary>
    /// lastWin keeps the previous nonzero win when a spin pays nothing and, on a respin, adds to
    /// it, so a respin chain shows a running total. The respin total also takes the spin that
    /// queued the first respin, found by peeking at the next token.
    /// </summary>
    protected virtual void SetFinalPayout()
    {
        decimal prevLast = 0;
        if (spinType == SpinType.RESPIN)
        {
            prevLast = lastWin;
        }

        finalCreditPayout = CalcPayout();

        if (finalCreditPayout > 0)
        {
            lastWin = finalCreditPayout + prevLast;
        }

        if (spinType == SpinType.FREESPIN)
        {
            totalFreespinPayout += finalCreditPayout;
        }

        if (spinType == SpinType.RESPIN || NextToken() == SpinType.RESPIN)
        {
            totalRespinPayout += finalCreditPayout;
        }
    }
    /// <summary>
    /// The threshold uses the current line selection rather than the spin's: factor 6, bet level 2
    /// and 20 lines need 240. Free and tournament spins never qualify, and a spin that starts free
    /// spins or hits the jackpot is not flagged.
    /// </summary>
    protected virtual void SetBigWin()
    {
        bigWin = (spinType == SpinType.NORMAL || spinType == SpinType.BONUS || spinType == SpinType.RESPIN) &&
                finalCreditPayout >= bigWinFactor * spinBetLevel * betBaseMult;
        if (freespinFeatureTriggered) bigWin = false;
        if (jackpotHit) bigWin = false;
    }
    protected virtual void LogHistory()
    {
        if (spinType != SpinType.NORMAL)
            return;
    }
    /// <summary>
    /// Tournament spins are not sampled; normal and bonus spins feed the main-game counters,
    /// respins and free spins their own, and every sampled spin then adds its pay to the running
    /// chain total.
    /// </summary>
    protected virtual void LogSample()
    {
        if (spinType == SpinType.TOURNAMENT)
        {
            return;
        }

        if (spinType == SpinType.NORMAL || spinType == SpinType.BONUS)
        {
            // Spend is added only for normal and bonus spins, so wins from free spins and respins
            // are measured against the paid spins that led to them.
            sampleSpend += (spinBetLevel) * betBaseMult;

            sampleMG_Spins++;
            if (finalCreditPayout > 0 || freespinFeatureTriggered || minigameFeatureTriggered)
            {
                sampleMG_Hits++;
            }
            // Minigame winnings, with the multiplier, are split off so the main win excludes them.
            decimal secondaryWin = (minigameCreditValue + minigameHitCreditValue) * creditWinningsMult;
            sampleMG_Win += finalCreditPayout - secondaryWin;
            sampleMG_SecWin += secondaryWin;
            if (freespinFeatureTriggered)
            {
                sampleMG_PriTrigs++;
            }
            if (minigameFeatureTriggered)
            {
                sampleMG_SecTrigs++;
            }
        }

        if (spinType == SpinType.RESPIN)
        {
            sampleMG_Respins++;
            if (finalCreditPayout > 0 || freespinFeatureTriggered || minigameFeatureTriggered)
            {
                sampleMG_RespinHits++;
            }
            decimal secondaryWin = (minigameCreditValue + minigameHitCreditValue) * creditWinningsMult;
            sampleMG_RespinWin += finalCreditPayout - secondaryWin;
            sampleMG_RespinSecWin += secondaryWin;
            if (freespinFeatureTriggered)
            {
                sampleMG_RespinPriTrigs++;
            }
            if (minigameFeatureTriggered)
            {
                sampleMG_RespinSecTrigs++;
            }
        }

        if (spinType == SpinType.FREESPIN)
        {
            sampleFG_Spins++;
            // Retriggers are detected from the symbol count, because TallyFreespinFeature clears
            // the trigger flag during free spins.
            if (finalCreditPayout > 0 || numFreespinSymbols >= freespinSymbolsToTrigger || minigameFeatureTriggered)
            {
                sampleFG_Hits++;
            }
            decimal secondaryWin = (minigameCreditValue + minigameHitCreditValue) * creditWinningsMult;
            sampleFG_Win += finalCreditPayout - secondaryWin;
            sampleFG_SecWin += secondaryWin;
            if (numFreespinSymbols >= freespinSymbolsToTrigger)
            {
                sampleFG_PriTrigs++;
            }
            if (minigameFeatureTriggered)
            {
                sampleFG_SecTrigs++;
            }
        }

        if (spinType == SpinType.NORMAL)
        {
            sampleStatSpendCount++;
            // Assigned rather than added: each paid spin opens a new chain whose total is divided
            // by this one price.
            sampleStatSpend = spinBetLevel * betBaseMult;
        }
        sampleStatResult += finalCreditPayout;
        // A chain closes when no token is queued and its total is then bucketed. Example: spend 40
        // and a chain total of 10 give 0.25, counted under 0.1 and 0.2.
        if (NextToken() == SpinType.NONE)
        {
            if (spinType != SpinType.BONUS)
            {
                if (sampleStatSpend > 0)
                {
                    // The loop starts at 0, so every bucket from 0.1x up is counted. Buckets are
                    // cumulative: a 2.2x run counts in every threshold up to 2.
                    for (int i = 0; i < sampleStatThresholds.Length; i++)
                    {
                        if (sampleStatThresholds[i] <= sampleStatResult / sampleStatSpend)
                            sampleStatCounts[i]++;
                        else
                            break;
                    }
                    sampleStatResult = 0;
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds a text list of each nonzero pay part before the multiplier, plus the multiplier
    /// when it is not 1.
    /// </summary>
    protected virtual void ConstructBreakdown()
    {
        debugBreakdown = string.Empty;

        decimal a = 0;
        foreach (decimal v in lineCreditValues)
        {
            a += v;
        }
        if (a > 0)
        {
            debugBreakdown += "\n   Lines     : " + a.ToString(Game.numberFormatInt);
        }
        if (scatterCreditValue > 0)
        {
            debugBreakdown += "\n   Scatter   : " + scatterCreditValue.ToString(Game.numberFormatInt);
        }
        if (freespinHitCreditValue > 0)
        {
            debugBreakdown += "\nFreespin Trig: " + freespinHitCreditValue.ToString(Game.numberFormatInt);
        }
        if (minigameHitCreditValue + minigameCreditValue > 0)
        {
            debugBreakdown += "\n   Feature   : " + (minigameHitCreditValue + minigameCreditValue).ToString(Game.numberFormatInt);
        }
        if (jackpotCreditValue > 0)
        {
            debugBreakdown += "\n   Jackpot   : " + jackpotCreditValue.ToString(Game.numberFormatInt);
        }
        if (creditWinningsMult != 1)
        {
            debugBreakdown += "\n   Multiplier: x" + creditWinningsMult.ToString();
        }
    }

    /// <summary>
    /// Codes not in allSymbols are ignored without notice. The five special counters stay right by
    /// removing the old cell's symbol and adding the new one; win flags and pays are not touched,
    /// so Tally must run again before a changed grid pays.
    /// </summary>
    public virtual void SetSymbol(int reel, int row, string symbol)
    {
        if (!allSymbols.Contains(symbol))
        {
            return;
        }

        if (slotResults[reel, row] == SYMBOL_FREESPIN)
        {
            numFreespinSymbols--;
        }
        if (slotResults[reel, row] == SYMBOL_MINIGAME)
        {
            numMinigameSymbols--;
        }
        if (slotResults[reel, row] == SYMBOL_SCATTER)
        {
            numScatterSymbols--;
        }
        if (slotResults[reel, row] == SYMBOL_WILD)
        {
            numWildSymbols--;
        }
        if (slotResults[reel, row] == SYMBOL_XP)
        {
            numRubySymbols--;
        }

        slotResults[reel, row] = symbol;

        if (symbol == SYMBOL_FREESPIN)
        {
            numFreespinSymbols++;
        }
        if (symbol == SYMBOL_MINIGAME)
        {
            numMinigameSymbols++;
        }
        if (symbol == SYMBOL_SCATTER)
        {
            numScatterSymbols++;
        }
        if (symbol == SYMBOL_WILD)
        {
            numWildSymbols++;
        }
        if (symbol == SYMBOL_XP)
        {
            numRubySymbols++;
        }
    }
    /// <summary>
    /// Swaps free-spin and minigame symbols for random line symbols, updating the counters through
    /// SetSymbol.
    /// </summary>
    public virtual void WipeBonusSymbols()
    {
        for (int r = 0; r < numberOfReels; r++)
        {
            for (int rr = 0; rr < numberOfRows; rr++)
            {
                if (slotResults[r, rr] == SYMBOL_FREESPIN || slotResults[r, rr] == SYMBOL_MINIGAME)
                {
                    SetSymbol(r, rr, RandomLineSymbol());
                }
            }
        }
    }

    /// <summary>
    /// Overwrites every cell with line symbols, so all special counts end at zero. Reels 0 and 1
    /// draw from one set, which is reset and switched to replacement only before the remaining
    /// reels.
    /// </summary>
    public virtual void SetLoss()
    {
        RandomSet rand = new RandomSet();
        rand.addIntRange(0, lineSymbols.Count - 1);
        for (int row = 0; row < numberOfRows; row++)
        {
            SetSymbol(0, row, lineSymbols[rand.roll(false)]);
            SetSymbol(1, row, lineSymbols[rand.roll(false)]);
        }

        rand.reset();
        rand.replacement = true;
        for (int reel = 2; reel < numberOfReels; reel++)
        {
            for (int row = 0; row < numberOfRows; row++)
            {
                SetSymbol(reel, row, lineSymbols[rand.roll(false)]);
            }
        }
    }
    /// <summary>
    /// Rewrites reel n from a set with the symbols of reel n - 1 marked used, after first rerolling
    /// any wilds on reel n - 1 from that set; n must lie between 1 and the last reel index.
    /// </summary>
    public virtual void SetMaxLineLength(int n)
    {
        RandomSet rand = new RandomSet();
        rand.addIntRange(0, lineSymbols.Count - 1);
        for (int row = 0; row < numberOfRows; row++)
        {
            rand.use(lineSymbols.IndexOf(slotResults[n - 1, row]));
            if (IsWild(slotResults[n - 1, row]))
            {
                SetSymbol(n - 1, row, lineSymbols[rand.roll(false)]);
            }
        }
        for (int row = 0; row < numberOfRows; row++)
        {
            SetSymbol(n, row, lineSymbols[rand.roll(false)]);
        }
    }

    /// <summary>
    /// Draws one symbol index from the given range of lineSymbols and one line below the spin's
    /// line level, then writes that symbol along the line's first length reels. Every cell but the
    /// last may become wild with chance wildRate, so the run ends on the real symbol: length 3 with
    /// rate 0.3 gives two cells that are each wild 30% of the time.
    /// </summary>
    public virtual void AddLineWin(int length, int minSymbolIndex, int maxSymbolIndex, float wildRate)
    {
        int sym = RandomSet.singleInRange(minSymbolIndex, maxSymbolIndex);
        int line = RandomSet.singleInRange(0, spinLineLevel - 1);
        for (int r = 0; r < length; r++)
        {
            SetSymbol(r, lineStrings[line][r], (UnityEngine.Random.Range(0f, 1f) < wildRate && r < length - 1) ? SYMBOL_WILD : lineSymbols[sym]);
        }
    }
    /// <summary>
    /// Places minigame symbols on random cells until the count reaches the trigger; a pick that
    /// lands on an existing one does not raise the count, so the loop draws again. Nothing changes
    /// when the machine has no minigame symbol or already shows enough.
    /// </summary>
    public virtual void AddMinigameScatter()
    {
        if (!allSymbols.Contains(SYMBOL_MINIGAME))
        {
            return;
        }

        while (numMinigameSymbols < minigameSymbolsToTrigger)
        {
            SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_MINIGAME);
        }
    }
    /// <summary>
    /// Works like AddMinigameScatter for free-spin symbols, and does nothing during free spins.
    /// </summary>
    public virtual void AddFreespinScatter()
    {
        if (!allSymbols.Contains(SYMBOL_FREESPIN))
        {
            return;
        }
        if (spinType == SpinType.FREESPIN)
        {
            return;
        }

        while (numFreespinSymbols < freespinSymbolsToTrigger)
        {
            SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_FREESPIN);
        }
    }
    /// <summary>
    /// Adds free-spin symbols at most one per reel, stepping from a random reel by a random skip of
    /// 1 to 4 with wrap-around, until the count is one short of the trigger; reels that already
    /// hold one are passed over. With 5 reels, start 3 and skip 2 the visits run 3, 0, 2, 4, 1.
    /// </summary>
    public virtual void SetFreespinNearMiss()
    {
        if (!allSymbols.Contains(SYMBOL_FREESPIN))
        {
            return;
        }
        if (spinType == SpinType.FREESPIN)
        {
            return;
        }

        int skip = RandomSet.singleInRange(1, 4);
        int curReel = RandomSet.singleInRange(0, numberOfReels - 1);
        while (curReel < numberOfReels && numFreespinSymbols < freespinSymbolsToTrigger - 1)
        {
            int row = 0;
            while (row < numberOfRows)
            {
                if (slotResults[curReel, row] == SYMBOL_FREESPIN)
                {
                    break;
                }
                row++;
            }
            if (row == numberOfRows)
            {
                SetSymbol(curReel, RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_FREESPIN);
            }


            curReel = (curReel + skip) % numberOfReels;
        }
    }
    /// <summary>
    /// Same walk as SetFreespinNearMiss, placing minigame symbols until one short of the minigame
    /// trigger.
    /// </summary>
    public virtual void SetMinigameNearMiss()
    {
        if (!allSymbols.Contains(SYMBOL_MINIGAME))
        {
            return;
        }
        if (spinType == SpinType.FREESPIN)
        {
            return;
        }

        int skip = RandomSet.singleInRange(1, 4);
        int curReel = RandomSet.singleInRange(0, numberOfReels - 1);
        while (curReel < numberOfReels && numMinigameSymbols < minigameSymbolsToTrigger - 1)
        {
            int row = 0;
            while (row < numberOfRows)
            {
                if (slotResults[curReel, row] == SYMBOL_MINIGAME)
                {
                    break;
                }
                row++;
            }
            if (row == numberOfRows)
            {
                SetSymbol(curReel, RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_MINIGAME);
            }


            curReel = (curReel + skip) % numberOfReels;
        }
    }
    /// <summary>
    /// Same walk for scatters, stopping once 2 scatters show.
    /// </summary>
    public virtual void SetScatterNearMiss()
    {
        if (!allSymbols.Contains(SYMBOL_SCATTER))
        {
            return;
        }
        if (spinType == SpinType.FREESPIN)
        {
            return;
        }

        int skip = RandomSet.singleInRange(1, 4);
        int curReel = RandomSet.singleInRange(0, numberOfReels - 1);
        while (curReel < numberOfReels && numScatterSymbols < 2)
        {
            int row = 0;
            while (row < numberOfRows)
            {
                if (slotResults[curReel, row] == SYMBOL_SCATTER)
                {
                    break;
                }
                row++;
            }
            if (row == numberOfRows)
            {
                SetSymbol(curReel, RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_SCATTER);
            }


            curReel = (curReel + skip) % numberOfReels;
        }
    }
    /// <summary>
    /// Draws a pen symbol from a set with the symbols of reels 0 and 1 marked used, rerolling any
    /// wilds there first, then writes it along a random active line on every reel except the one
    /// whose index equals brokenRow, 0 or 1. That reel keeps its own symbol, which breaks the line
    /// at its start while the rest shows the pen symbol.
    /// </summary>
    public virtual void SetLineNearMiss()
    {
        int max = lineSymbols.Count - 1;

        RandomSet lastSymbolSet = new RandomSet();
        for (int i = 0; i <= max; i++)
            lastSymbolSet.add(i, i);

        for (int reel = 0; reel < 2; reel++)
        {
            for (int row = 0; row < numberOfRows; row++)
            {
                if (slotResults[reel, row] == SYMBOL_WILD)
                {
                    SetSymbol(reel, row, lineSymbols[lastSymbolSet.roll(false)]);
                    continue;
                }
                lastSymbolSet.use(lineSymbols.IndexOf(slotResults[reel, row]));
            }
        }

        string penSymbol = lineSymbols[lastSymbolSet.roll(false)];

        int brokenRow = RandomSet.singleInRange(0, 1);

        int nmLine = RandomSet.singleInRange(0, spinLineLevel - 1);
        for (int reel = 0; reel < numberOfReels; reel++)
        {
            if (reel != brokenRow)
            {
                SetSymbol(reel, lineStrings[nmLine][reel], penSymbol);
            }
        }
    }
    /// <summary>
    /// Places scatters on random cells until at least 3 show.
    /// </summary>
    public virtual void AddScatter()
    {
        if (!allSymbols.Contains(SYMBOL_SCATTER))
        {
            return;
        }

        while (numScatterSymbols < 3)
        {
            SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_SCATTER);
        }
    }
    /// <summary>
    /// Places wilds on random cells until at least count show.
    /// </summary>
    public virtual void SetWildCount(int count)
    {
        if (!allSymbols.Contains(SYMBOL_WILD))
        {
            return;
        }

        while (numWildSymbols < count)
        {
            SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_WILD);
        }
    }
    /// <summary>
    /// Picks a random cell not in a win, not locked and not on a locked reel, encoded as reel *
    /// numberOfRows + row: with 3 rows, reel 2 row 1 is 7, decoded as 7 / 3 = 2 and 7 % 3 = 1. The
    /// new cell is flagged as a scatter-style win and true returned; with no free cell it returns
    /// false and changes nothing.
    /// </summary>
    public virtual bool AddGameFeatureSymbol(string symbol)
    {
        RandomSet r = new RandomSet();

        for (int reel = 0; reel < numberOfReels; reel++)
        {
            if (!reelsLocked[reel])
            {
                for (int row = 0; row < numberOfRows; row++)
                {
                    if (!slotWinningSymbols[reel, row] && !symbolsLocked[reel, row])
                    {
                        r.add(reel * numberOfRows + row, 1);
                    }
                }
            }
        }

        if (r.count() > 0)
        {
            int pos = r.roll(false);
            int reel = pos / numberOfRows;
            int row = pos % numberOfRows;
            SetSymbol(reel, row, symbol);
            return slotWinningSymbols[reel, row] = scatterWinningSymbols[reel, row] = true;
        }
        return false;
    }
    /// <summary>
    /// Places count jackpot symbols, each on a reel drawn from a reel set and a row from a freshly
    /// reset row set. For a non-winning placement, rows already in a win are removed, and a reel
    /// with no row left gets none while count still drops. A winning placement flags its cells,
    /// retallies and sets the jackpot pay to winFactor times the play price, or to jPayout when
    /// jHit is set.
    /// </summary>
    public virtual void AddJackpotSymbols(int count, bool isWin, decimal winFactor, bool jHit, decimal jPayout)
    {
        this.jackpotHit = jHit;

        RandomSet slot = new RandomSet();
        slot.addIntRange(0, numberOfReels - 1);

        RandomSet row = new RandomSet();
        row.addIntRange(0, numberOfRows - 1);

        while (count > 0)
        {
            int whichReel = slot.roll(false);

            row.reset();

            // remove the row if it's already part of a win
            if (!isWin)
            {
                for (int r = 0; r < numberOfRows; r++)
                {
                    if (slotWinningSymbols[whichReel, r])
                    {
                        row.use(r);
                    }
                }
            }

            if (row.count() > 0)
            {
                int whichRow = row.roll(false);
                SetSymbol(whichReel, whichRow, SYMBOL_JACKPOT);
                if (isWin)
                    slotWinningSymbols[whichReel, whichRow] = scatterWinningSymbols[whichReel, whichRow] = true;
            }

            count--;
        }

        if (isWin)
        {
            Tally();

            jackpotCreditValue = winFactor * spinBetLevel * betBaseMult;
            if (jackpotHit)
            {
                jackpotCreditValue = jPayout;
            }
        }

        // Excites jackpot symbols reel by reel from reel 0 up to the first reel without one; the
        // last reel is set to anticipate only when every reel before it had one. Example with 5
        // reels: jackpots on reels 0 to 2 excite those, stop at reel 3 and leave reel 4 normal.
        for (int c = 0; c < numberOfReels; c++)
        {
            if (c == numberOfReels - 1)
            {
                reelSpinEffects[c] = ReelSpinEffect.ANTICIPATE_WHEN_REACHED;
            }

            bool next = false;
            for (int r = 0; r < numberOfRows; r++)
            {
                if (slotResults[c, r] == SYMBOL_JACKPOT)
                {
                    excitedSymbols[c, r] = next = true;
                }
            }
            if (!next)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Allows one retry per round: clears the round total and queues the round's starting spin
    /// count again at this spin's bet level.
    /// </summary>
    public virtual void RetryFreespins()
    {
        if (freespinRetryCount > 0)
        {
            return;
        }

        freespinRetryCount++;
        totalFreespinPayout = 0;
        Game.DubZilch.last_awarded_amount = 0;
        InsertToken(SpinType.FREESPIN, spinBetLevel, startingFreespinCount);
    }
    /// <summary>
    /// Takes the round's total back from the player; RestoreFreeSpinPayout hands the same amount
    /// back.
    /// </summary>
    public virtual void DeductFreeSpinPayout()
    {
        PlayerScore.Instance.RemoveCredits(totalFreespinPayout);
    }
    public virtual void RestoreFreeSpinPayout()
    {
        App.Player.AddCredits(totalFreespinPayout);
    }

    /// <summary>
    /// Visible rows come from the grid, so they include SetSymbol edits, while rows above or below
    /// are read from the current strip around the stop. Example: strip length 20 with stop 0 and
    /// row -2 wraps to 18; stop 18 with row 3 reads index 21 % 20 = 1.
    /// </summary>
    public virtual string GetSymbol(int reel, int row)
    {
        if (row >= 0 && row < numberOfRows)
        {
            return slotResults[reel, row];
        }

        string[] reelData = reelsData[reel + currentReelData * numberOfReels];
        row += stops[reel];
        while (row < 0)
        {
            row += reelData.Length;
        }
        return reelData[row % reelData.Length];
    }

    /// <summary>
    /// Outside the THIRDSCREEN state the scale is Economy.independentMinigameValue instead. Results
    /// under 10 keep one decimal: 7.36 becomes 7.3. Larger ones keep two leading digits and round
    /// up with chance equal to the cut fraction unless trunc: 1234 becomes 12.34 with re_mul 100,
    /// giving 1300 with 34% chance, else 1200.
    /// </summary>
    public virtual decimal calcMinigameWinnings(decimal win, bool trunc = false)
    {
        decimal multiplier = minigameHitrate * minigameRTP * spinBetLevel * scatterPayoutMult;
        if (!SlotsEngine.Instance.HasState(SlotsEngine.State.THIRDSCREEN))
            multiplier = Economy.independentMinigameValue;
        decimal result = win * multiplier;
        if (result < 10)
        {
            return Math.Floor(result * 10) / 10;
        }

        decimal re_mul = 1;
        while (result >= 100)
        {
            result /= 10;
            re_mul *= 10;
        }
        decimal rounder = result - Math.Floor(result);
        if (!trunc && (decimal)rand.NextDouble() < rounder)
        {
            result += 1;
        }
        return Math.Floor(result) * re_mul;
    }

    protected virtual void hitFreespin()
    {
        freespinHistory.Add(0);
    }
    protected virtual bool isLowFreespin()
    {
        return historyFresh <= 0 && freespinHistory.Count < 1;
    }
    protected virtual bool isHighFreespin()
    {
        return freespinHistory.Count > 2;
    }

    protected virtual void hitMinigame()
    {
        minigameHistory.Add(0);
    }
    protected virtual bool isLowMinigame()
    {
        return historyFresh <= 0 && minigameHistory.Count < 1;
    }
    protected virtual bool isHighMinigame()
    {
        return minigameHistory.Count > 2;
    }

    /// <summary>
    /// Ages every recorded feature hit by one spin and drops those at 1.5 times the feature's hit
    /// rate, or at 30 during FTUX: with a free-spin hit rate of 100 a hit is forgotten after 150
    /// spins. Also counts down historyFresh, which the isLow checks wait on.
    /// </summary>
    protected virtual void advanceHistories()
    {
        if (historyFresh > 0)
        {
            historyFresh--;
        }

        decimal freespinWindow = freespinHitrate * 1.5M;
        decimal minigameWindow = minigameHitrate * 1.5M;

        if (SlotsRNGGod.isInFTUX)
        {
            minigameWindow = freespinWindow = 30;
        }
        for (int i = freespinHistory.Count - 1; i >= 0; i--)
        {
            if ((freespinHistory[i] += 1) >= freespinWindow)
            {
                freespinHistory.RemoveAt(i);
            }
        }
        for (int i = minigameHistory.Count - 1; i >= 0; i--)
        {
            if ((minigameHistory[i] += 1) >= minigameWindow)
            {
                minigameHistory.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// historyFresh spins must pass before isLowFreespin or isLowMinigame can be true; the hitrate
    /// fields give the window length, the minimum sample and the bounds around hitrateAvg that
    /// hitrateNext uses.
    /// </summary>
    protected int historyFresh = 30;
    protected int hitrateWindow = 35;
    protected int hitrateFresh = 10;
    protected decimal hitrateHighLimit = 1.2M;
    protected decimal hitrateLowLimit = 0.85M;
    protected List<int> freespinHistory = new List<int>();
    protected List<int> minigameHistory = new List<int>();
    protected List<int> hitrateHits = new List<int>();
    protected List<int> hitrateMisses = new List<int>();

    /// <summary>
    /// Only spins at the full line count are recorded. Each entry is the age of one outcome, aged
    /// here and dropped at 35, so the two lists together hold the last 35 recorded spins.
    /// </summary>
    protected virtual void hitrateAdd(bool didhit)
    {
        if (spinLineLevel < numberOfLines)
        {
            return;
        }

        for (int i = hitrateHits.Count - 1; i >= 0; i--)
        {
            int v = hitrateHits[i] + 1;
            hitrateHits[i] = v;
            if (v >= hitrateWindow)
            {
                hitrateHits.RemoveAt(i);
            }
        }
        for (int i = hitrateMisses.Count - 1; i >= 0; i--)
        {
            int v = hitrateMisses[i] + 1;
            hitrateMisses[i] = v;
            if (v >= hitrateWindow)
            {
                hitrateMisses.RemoveAt(i);
            }
        }

        if (didhit)
        {
            hitrateHits.Add(0);
        }
        else
        {
            hitrateMisses.Add(0);
        }
    }
    /// <summary>
    /// Needs 10 recorded spins. Example with hitrateAvg 0.3: a rate above 0.36 asks for a miss and
    /// below 0.255 for a hit, so 14 hits in 35, a rate of 0.4, gives DESIRE_MISS.
    /// </summary>
    protected virtual SpinControl hitrateNext()
    {
        if (spinLineLevel < numberOfLines)
        {
            return SpinControl.NATURAL;
        }

        int total = hitrateHits.Count + hitrateMisses.Count;
        if (total < hitrateFresh)
        {
            return SpinControl.NATURAL;
        }

        decimal rate = (decimal)hitrateHits.Count / (decimal)total;
        if (rate > hitrateAvg * hitrateHighLimit)
        {
            return SpinControl.DESIRE_MISS;
        }
        else if (rate < hitrateAvg * hitrateLowLimit)
        {
            return SpinControl.DESIRE_HIT;
        }

        return SpinControl.NATURAL;
    }
    /// <summary>
    /// While early-session spins remain, each normal spin uses one. If credits fall short of the
    /// price at bet index 0, the spin must pay at least the shortfall: a price of 25 with 10
    /// credits targets 15 up to the larger of twice the current price or 2500, with 1000 retries.
    /// </summary>
    protected virtual SpinControl checkEarlySessionControl()
    {
        if (SlotsRNGGod.earlySessionSpins <= 0)
        {
            return SpinControl.NATURAL;
        }

        SlotsRNGGod.earlySessionSpins--;
        decimal target = PlayPriceForBetLevel(Economy.getBet(0)) - App.Player.credits;
        if (target <= 0)
        {
            return SpinControl.NATURAL;
        }

        rngTargetRangeLow = target;
        rngTargetRangeHigh = Math.Max(currentPlayPrice * 2, PlayPriceForBetLevel(Economy.getBet(0)) * 100);
        rngRetriesLeft = 1000;
        return SpinControl.TARGET_RANGE;
    }

    /// <summary>
    /// Applies only during FTUX or its dropoff, using up one extra FTUX spin if any remain, and
    /// stops at twice the initial credits. A player in FTUX who cannot afford the current price
    /// gets a target of at least the index-0 price times mul, which is 3 when the current price is
    /// at most the index-0 price, 2 when at most the index-2 price, else 1, with 3000 retries per
    /// mul.
    /// </summary>
    protected virtual SpinControl runFTUX()
    {
        if (!SlotsRNGGod.isInFTUX && !SlotsRNGGod.isInFTUXDropoff)
        {
            return SpinControl.NATURAL;
        }

        if (SlotsRNGGod.extraFTUXSpins > 0)
        {
            SlotsRNGGod.extraFTUXSpins--;
        }

        if (App.Player.credits >= Economy.initialCredits * 2)
        {
            return SpinControl.NATURAL;
        }

        if (SlotsRNGGod.isInFTUX && App.Player.credits < currentPlayPrice)
        {
            //forcing wins when we really really really really really need to instead

            int mul = 1;
            if (currentPlayPrice <= PlayPriceForBetLevel(Economy.getBet(0)))
            {
                mul = 3;
            }
            else if (currentPlayPrice <= PlayPriceForBetLevel(Economy.getBet(2)))
            {
                mul = 2;
            }

            rngTargetRangeLow = PlayPriceForBetLevel(Economy.getBet(0)) * mul;
            rngTargetRangeHigh = currentPlayPrice * 1000;
            rngRetriesLeft = 3000 * mul;
            return SpinControl.TARGET_RANGE;
        }
        else
        {
            // Otherwise a hit is asked for, except in the two listed umbrella games. From level 7
            // it is kept with chance 70% at levels 7-8, 40% at 9-10 and 20% at 11-12, and prob
            // stays 100 above 12 so the roll never drops it. Example: level 9 and a roll of 55,
            // above 40, give NATURAL.
            SpinControl desire = SpinControl.DESIRE_HIT;
            if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.MYSTIC_MISSIONS || SlotsApp.umbrellaGame == UmbrellaGames.GameNames.FLAMING_PHOENIX)
            {
                desire = SpinControl.NATURAL;
            }

            if (App.Player.level >= 7)
            {
                decimal prob = 100;
                if (App.Player.level <= 12)
                {
                    prob = 20;
                }
                if (App.Player.level <= 10)
                {
                    prob = 40;
                }
                if (App.Player.level <= 8)
                {
                    prob = 70;
                }

                if (RandomSet.singleInRange(1, 100) > prob)
                {
                    desire = SpinControl.NATURAL;
                }
            }
            return desire;
        }
    }

    /// <summary>
    /// Each fifth-boosted spin left is used up with a 1-in-5 chance of boosting. A boost spends a
    /// boosted spin, or failing that a lucky spin, while a fifth-boost alone spends neither. A
    /// player short of the current price gets a target from the index-0 price up to 1000 times the
    /// current price; otherwise the spin just asks for a hit.
    /// </summary>
    protected virtual SpinControl runRNGBoost()
    {
        bool fifthboost = false;
        if (SlotsRNGGod.fifthBoostedSpins > 0)
        {
            SlotsRNGGod.fifthBoostedSpins--;
            fifthboost = RandomSet.singleInRange(0, 4) == 0;
        }

        if (SlotsRNGGod.boostedSpins <= 0 && !SlotsRNGGod.hasLuckySpins() && !fifthboost)
        {
            return SpinControl.NATURAL;
        }

        if (SlotsRNGGod.boostedSpins > 0)
        {
            SlotsRNGGod.boostedSpins--;
        }
        else if (SlotsRNGGod.hasLuckySpins())
        {
            SlotsRNGGod.deductLuckySpin();
        }

        if (App.Player.credits < currentPlayPrice)
        {
            rngTargetRangeLow = PlayPriceForBetLevel(Economy.getBet(0));
            rngTargetRangeHigh = currentPlayPrice * 1000;
            rngRetriesLeft = 1000;
            return SpinControl.TARGET_RANGE;
        }
        else
        {
            return SpinControl.DESIRE_HIT;
        }
    }

    /// <summary>
    /// Counts engagement spins down while armed and fires once when they run out, clearing the
    /// flag. Example: price 40 with factor 6 targets 240 to 240000.
    /// </summary>
    protected virtual SpinControl runBigWin()
    {
        if (!SlotsRNGGod.engagementBigWin)
        {
            return SpinControl.NATURAL;
        }

        SlotsRNGGod.engagementBigWinSpins--;

        if (SlotsRNGGod.engagementBigWinSpins > 0)
        {
            return SpinControl.NATURAL;
        }

        SlotsRNGGod.engagementBigWin = false;

        rngTargetRangeLow = currentPlayPrice * bigWinFactor;
        rngTargetRangeHigh = rngTargetRangeLow * 1000;
        rngRetriesLeft = 1000;

        return SpinControl.TARGET_RANGE;
    }
    /// <summary>
    /// The big-win debug flag targets at least bigWinFactor times the play price on every normal
    /// spin while it is on.
    /// </summary>
    protected virtual SpinControl runDebugOverrides()
    {
        if (SlotsEngine.Instance.debugGetBigWins)
        {
            rngTargetRangeLow = currentPlayPrice * bigWinFactor;
            rngTargetRangeHigh = rngTargetRangeLow * 100000;
            rngRetriesLeft = 1000;
            return SpinControl.TARGET_RANGE;
        }

        return SpinControl.NATURAL;
    }

    /// <summary>
    /// Applies in FTUX, during the first retried round before the retry-bonus preference is set, or
    /// while the 10x engagement flag is on. It aims for ten times the play price over the round and
    /// compares the share still missing with the share of spins still queued. Example: price 40
    /// aims for 400; 100 paid leaves 300, a share of 0.75; 5 of 10 spins queued is 0.5, so this
    /// spin targets at least 0.25 * 300 = 75.
    /// </summary>
    protected virtual SpinControl runFreespinFtuxControl()
    {
        if (SlotsRNGGod.isInFTUX || ((freespinRetryCount > 0 && PlayerPrefs.GetInt("got_retry_bonus", 0) == 0) || SlotsRNGGod.engagement10XFreespin))
        {
            decimal desiredMoney = Math.Max(currentPlayPrice, 1M) * 10M;

            decimal remainingDesired = desiredMoney - totalFreespinPayout;

            decimal totalSpins = startingFreespinCount == 0 ? 10 : startingFreespinCount;
            decimal remainingSpins = (decimal)GetTokenCount(SpinType.FREESPIN);

            decimal achievedMoneyFrac = remainingDesired / desiredMoney;
            decimal achievedSpinFrac = remainingSpins / totalSpins;

            // The current token is already popped, so zero queued free spins means this is the
            // round's last spin and the 10x engagement ends with it.
            if (remainingSpins == 0)
                SlotsRNGGod.engagement10XFreespin = false;
            
            if (achievedSpinFrac < achievedMoneyFrac)
            {
                rngTargetRangeLow = (achievedMoneyFrac - achievedSpinFrac) * remainingDesired;
                rngTargetRangeHigh = currentPlayPrice * 1000;
                rngRetriesLeft = 1000;
                return SpinControl.TARGET_RANGE;
            }
        }
        return SpinControl.NATURAL;
    }
    /// <summary>
    /// One-shot: the ad flag is cleared as soon as it turns into a guaranteed hit.
    /// </summary>
    protected virtual SpinControl runAdBoosts()
    {
        if (AdsWrapper.ReadyToGuaranteeAWin)
        {
            AdsWrapper.ReadyToGuaranteeAWin = false;
            AdsWrapper.FTUXWatchingVideoApplied = true;
            return SpinControl.GUARANTEE_HIT;
        }
        return SpinControl.NATURAL;
    }

    /// <summary>
    /// Clears the RTP counters but not the sampleStat histogram, which keeps accumulating across
    /// resets.
    /// </summary>
    public virtual void ResetSampling()
    {
        sampleSpend = 0;

        sampleMG_Spins = 0;
        sampleMG_Hits = 0;
        sampleMG_Win = 0;
        sampleMG_PriTrigs = 0;
        sampleMG_SecTrigs = 0;
        sampleMG_SecWin = 0;
        sampleMG_Respins = 0;
        sampleMG_RespinHits = 0;
        sampleMG_RespinWin = 0;
        sampleMG_RespinPriTrigs = 0;
        sampleMG_RespinSecTrigs = 0;
        sampleMG_RespinSecWin = 0;

        sampleFG_Spins = 0;
        sampleFG_Hits = 0;
        sampleFG_Win = 0;
        sampleFG_PriTrigs = 0;
        sampleFG_SecTrigs = 0;
        sampleFG_SecWin = 0;
        sampleFG_Respins = 0;
        sampleFG_RespinHits = 0;
        sampleFG_RespinWin = 0;
        sampleFG_RespinPriTrigs = 0;
        sampleFG_RespinSecTrigs = 0;
        sampleFG_RespinSecWin = 0;
    }

    public string outof(decimal top, decimal bot)
    {
        return perc(top, bot) + " (" + top + " / " + bot + ")";
    }
    /// <summary>
    /// The divisor is held to at least 1 so an empty sample still gives a figure: perc(3, 0) shows
    /// 300%.
    /// </summary>
    public string perc(decimal top, decimal bot)
    {
        return (Math.Round(100 * top / Math.Max(bot, 1), 2 )).ToString() + "%";
    }
    public string div(decimal top, decimal bot)
    {
        return (Math.Round(top / Math.Max(bot, 1), 2)).ToString();
    }
    /// <summary>
    /// Logs two warnings: RTP shares and trigger rates per spin type, where every N means spins per
    /// hit, then the share of paid spins whose chain reached each threshold.
    /// </summary>
    public virtual void PrintSampling()
    {
        int spins = sampleMG_Spins + sampleMG_Respins + sampleFG_Spins + sampleFG_Respins;
        decimal totalWin = sampleMG_Win + sampleMG_RespinWin + sampleMG_SecWin + sampleMG_RespinSecWin + sampleFG_Win + sampleFG_RespinWin + sampleFG_SecWin + sampleFG_RespinSecWin;

        string debug = $"^v^v^v  Sampled {spins} Spins in {type} v^v^v^\n";
        debug += $"    machine RTP  --  {perc(totalWin, sampleSpend)}\n";
        debug += $"        MG             :  {perc(sampleMG_Win, sampleSpend)}\n";
        if (sampleMG_SecWin > 0)
            debug += $"        MG feature     :  {perc(sampleMG_SecWin, sampleSpend)}\n";
        if (sampleMG_RespinWin > 0)
            debug += $"        respin         :  {perc(sampleMG_RespinWin, sampleSpend)}\n";
        if (sampleMG_RespinSecWin > 0)
            debug += $"        respin feature :  {perc(sampleMG_RespinSecWin, sampleSpend)}\n";
        if (sampleFG_Win > 0)
            debug += $"        FG             :  {perc(sampleFG_Win, sampleSpend)}\n";
        if (sampleFG_SecWin > 0)
            debug += $"        FG feature     :  {perc(sampleFG_SecWin, sampleSpend)}\n";
        if (sampleFG_RespinWin > 0)
            debug += $"        FG respin      :  {perc(sampleFG_RespinWin, sampleSpend)}\n";
        if (sampleFG_RespinSecWin > 0)
            debug += $"        FG respin feat :  {perc(sampleFG_RespinSecWin, sampleSpend)}\n";
        debug += "\n";

        debug += $"    Main Game\n";
        if (sampleMG_Hits > 0)
            debug += $"        hitrate        :  {perc(sampleMG_Hits, sampleMG_Spins)}, every {div(sampleMG_Spins, sampleMG_Hits)}\n";
        if (sampleMG_PriTrigs > 0)
            debug += $"        FG trig rate   :  every {div(sampleMG_Spins, sampleMG_PriTrigs)}\n";
        if (sampleMG_SecTrigs > 0)
            debug += $"        feat trig rate :  every {div(sampleMG_Spins, sampleMG_SecTrigs)}\n";
        if (sampleMG_Respins > 0)
        {
            debug += $"        respin rate    :  {perc(sampleMG_Respins, sampleMG_Respins + sampleMG_Spins)} of MG spins are respins\n";
            if (sampleMG_RespinHits > 0)
                debug += $"        respin hitrate :  {perc(sampleMG_RespinHits, sampleMG_Respins)}, every {div(sampleMG_Respins, sampleMG_RespinHits)}\n";
            if (sampleMG_RespinPriTrigs > 0)
                debug += $"        respin FG trig rate:  every {div(sampleMG_Respins, sampleMG_RespinPriTrigs)}\n";
            if (sampleMG_RespinSecTrigs > 0)
                debug += $"        respin feature trig rate:  every{div(sampleMG_Respins, sampleMG_RespinSecTrigs)}\n";
        }
        if (sampleFG_Spins > 0)
        {
            debug += $"    Free Game\n";
            if (sampleFG_Hits > 0)
                debug += $"        hitrate        :  {perc(sampleFG_Hits, sampleFG_Spins)}, every {div(sampleFG_Spins, sampleFG_Hits)}\n";
            if (sampleFG_PriTrigs > 0)
                debug += $"        FG retrig rate :  every {div(sampleFG_Spins, sampleFG_PriTrigs)}\n";
            if (sampleFG_SecTrigs > 0)
                debug += $"        feat trig rate :  every {div(sampleFG_Spins, sampleFG_SecTrigs)}\n";
            if (sampleFG_Respins > 0)
            {
                debug += $"        respin rate    :  {perc(sampleFG_Respins, sampleFG_Respins + sampleFG_Spins)} of FG spins are respins\n";
                if (sampleFG_RespinHits > 0)
                    debug += $"        respin hitrate :  {perc(sampleFG_RespinHits, sampleFG_Respins)}, every {div(sampleFG_Respins, sampleFG_RespinHits)}\n";
                if (sampleFG_RespinPriTrigs > 0)
                    debug += $"        respin FG trig rate:  every {div(sampleFG_Respins, sampleFG_RespinPriTrigs)}\n";
                if (sampleFG_RespinSecTrigs > 0)
                    debug += $"        respin feature trig rate:  every{div(sampleFG_Respins, sampleFG_RespinSecTrigs)}\n";
            }
        }

        Debug.LogWarning(debug);
        debug = $"-=-=-=-  Stats  for {sampleStatSpendCount} spends (SpinType.NORMAL paid for)  {type}\n";

        for (int i = 0; i < sampleStatThresholds.Length; i++)
        {
            debug += $"[ {sampleStatThresholds[i]} ] {perc(sampleStatCounts[i], sampleStatSpendCount)}\n";
        }
        Debug.LogWarning(debug);
    }
    /// <summary>
    /// Simulates an opponent's spin at the player's bet and line levels: draws independent stops on
    /// reel set 0 into opponentResults and returns its line and scatter pay without touching the
    /// player's grid, stops or flags.
    /// </summary>
    public virtual decimal RunOpponentTournamentSpin()
    {
        int currentReelSet = 0;
        int numScats = 0;

        decimal payout = 0;
        for (int r = 0; r < numberOfReels; r++)
        {
            string[] reelData = reelsData[r + currentReelSet * numberOfReels];
            int rl = RandomSet.singleInRange(0, reelData.Length - 1);

            for (int rr = 0; rr < numberOfRows; rr++)
            {
                opponentResults[r, rr] = reelData[(rr + rl) % reelData.Length];
                if (opponentResults[r, rr] == SYMBOL_SCATTER)
                {
                    numScats++;
                }
                // Only free-spin and minigame codes are swapped, as in WipeBonusSymbols, so the
                // opponent never triggers a feature.
                if (opponentResults[r, rr] == SYMBOL_FREESPIN || opponentResults[r, rr] == SYMBOL_MINIGAME)
                {
                    opponentResults[r, rr] = RandomLineSymbol();
                }
            }
        }
        // Same line walk as GetLineValue, but it reads opponentResults and records no win flags or
        // winning lines.
        for (int l = 0; l < spinLineLevel; l++)
        {
            decimal value = 0;
            int[] line = lineStrings[l];
            string sym = opponentResults[0, line[0]];

            if (!IsLineSymbol(sym) && !IsWild(sym))
            {
                continue;
            }

            int i = 1;
            int numWild = 0;
            if (IsWild(sym))
            {
                sym = SYMBOL_WILD;
                numWild++;
            }

            for (; i < numberOfReels; i++)
            {
                string symNext = opponentResults[i, line[i]];
                if (!IsLineSymbol(symNext) && !IsWild(symNext))
                {
                    break;
                }
                //wild - wild consecutive are matches
                //line - line should always match
                //wild - line always match

                if (IsWild(symNext))
                {
                    numWild++;
                }
                else if (symNext == sym || IsWild(sym))
                {
                    sym = symNext;
                }
                else if (symbolFamilies[symNext] == symbolFamilies[sym])
                {
                    sym = symbolFamilies[sym];
                }
                else
                {
                    break;
                }
            }
            if (i > 1)
            {
                string payoutKey = sym;

                for (int w = 0; w < numWild; w++)
                {
                    payoutKey += SYMBOL_WILD;
                }
                if (!payoutData.ContainsKey(payoutKey))
                {
                    payoutKey = sym;
                }

                value = payoutData[payoutKey][i - 2] * spinBetLevel;
            }

            payout += value;
        }
        // No multiplier is applied to the opponent's total.
        if (numScats >= 2)
        {
            payout += payoutData[SYMBOL_SCATTER][numScats - 2] * spinBetLevel * scatterPayoutMult;
        }

        return payout;
    }
}
