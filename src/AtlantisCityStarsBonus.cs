/*
 * Drives the star bonus panel shown during free spins. At each spin end it sends a flyer from
 * every minigame symbol on the reels toward a fixed end point. When the last free spin ends, it
 * counts the collected stars down one by one and raises the total won label in steps.
 * PlayAllBonusAnimation and PlayBonusAnimation schedule each other through Invoke until
 * currBonusLeftToAdd reaches zero. EndOfFreeSpinBonusAddition then reports to FreeSpinUI and hides
 * the panel, while UpdateLabelsEndSpin reads currBonusLeftToAdd to hold back the share of the
 * extra bonus not yet added.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlantisCityStarsBonus : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait before label updates and the count-down start, so flyers launched at spin
    /// end can arrive first.
    /// </summary>
    private const float TIME_FOR_COINS_TO_FLY_IN = 1.75f;

    [SerializeField] private UILabel spinsRemainingLabel;
    [SerializeField] private CountUpLabel totalWonLabel;
    [SerializeField] private UILabel freeSpinBonusLabel;
    [SerializeField] private FlyToTarget flyingMGprefab;
    [SerializeField] private GameObject flyingMGParentGroup;
    [SerializeField] private Transform flyingMGMidPoint;
    [SerializeField] private Transform flyingMGFlyToEnd;
    [SerializeField] private AtlantisStarAnimationHandler animationHandler;
    public GameObject freeSpinCoinDestination;

    private SlotsEngine slotsEngine;
    private AtlantisSlotMachine atlantisMachine;
    /// <summary>
    /// One flyer per reel cell, created in Start. PlayGetBonusFromReelAnimation indexes it as
    /// position * numberOfReels + reelID, so its size must stay numberOfReels * numberOfRows.
    /// </summary>
    private List<FlyToTarget> flyingMGList = new List<FlyToTarget>();
    /// <summary>
    /// Stars not yet counted into the total. It is set from totalFreespinBonusSymbols when free
    /// spins end and reduced by one in each PlayBonusAnimation.
    /// </summary>
    private int currBonusLeftToAdd;
    private Vector3[] flyingPath;

    void Awake()
    {
        // The notification center calls the methods with these names. The "as" cast leaves
        // atlantisMachine null if the engine's machine is not an AtlantisSlotMachine.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");        
        NotificationCenter.DefaultCenter.AddObserver(this, "UpdateBonusLabel");

        slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
        atlantisMachine = slotsEngine.machine as AtlantisSlotMachine;
    }

    void Start()
    {       
        // Start runs after Awake, so atlantisMachine is already set here, and the pool is built
        // only once.
        for (int reelID = 0; reelID < atlantisMachine.numberOfReels; reelID++)
        {
            for (int position = 0; position < atlantisMachine.numberOfRows; position++)
            {
                GameObject newFlyingStar = NGUITools.AddChild(flyingMGParentGroup, flyingMGprefab.gameObject);
                FlyToTarget newFlyingMGtoTarget = newFlyingStar.GetComponent<FlyToTarget>();
                flyingMGList.Add(newFlyingMGtoTarget);
            }
        }
    }

    void OnEnable()
    {        
        UpdateTotalWinningLabel();
        UpdateBonusLabel();

        // Hides every pooled flyer each time the panel is shown. On the first enable, OnEnable
        // runs before Start, so the list is still empty and the loop does nothing.
        foreach(FlyToTarget star in flyingMGList)
        {
            NGUITools.SetActive(star.gameObject, false);
        }
    }

    public void Show()
    {
        NGUITools.SetActive(this.gameObject, true);        
    }

    public void SetSpinsRemainingLabel(int spins)
    {
        spinsRemainingLabel.text = spins.ToString();
    }

    void OnSpinEnded()
    {
        bool wasStarWon = PlayGetBonusFromReelAnimation();

        // True only on the spin where free spins finish: this spin is a free spin and the next
        // token is not.
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN
            && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.FREESPIN)
        {
            currBonusLeftToAdd = atlantisMachine.totalFreespinBonusSymbols;
            // The delay is zero when the whole final payout is the extra bonus and no star flew,
            // since nothing has to land first. Example: payout 500, extra bonus 500, no minigame
            // symbol gives no wait; otherwise both calls wait 1.75 s.
            Invoke("UpdateLabelsEndSpin", atlantisMachine.finalCreditPayout == atlantisMachine.finalFreespinExtraBonus && !wasStarWon ? 0 : TIME_FOR_COINS_TO_FLY_IN);            
            Invoke("PlayAllBonusAnimation", atlantisMachine.finalCreditPayout == atlantisMachine.finalFreespinExtraBonus && !wasStarWon ? 0 : TIME_FOR_COINS_TO_FLY_IN);
        }
        else
        {
            // Any other spin only refreshes the total once the flyers have had time to land.
            Invoke("UpdateTotalWinningLabel", TIME_FOR_COINS_TO_FLY_IN);
        }
        
    }

    //returns if there are star symbols on the board
    bool PlayGetBonusFromReelAnimation()
    {
        var hasSymbols = false;

        for (int reelID = 0; reelID < atlantisMachine.numberOfReels; reelID++)
        {
            for (int position = 0; position < atlantisMachine.numberOfRows; position++)
            {
                if (atlantisMachine.GetSymbol(reelID, position) == SlotMachine.SYMBOL_MINIGAME)
                {
                    // Row-major index into the pool. With 5 reels, reel 2 at row 1 gives 1 * 5 + 2
                    // = 7, and each cell maps to its own flyer.
                    int indexOfFlyingStar = (position * atlantisMachine.numberOfReels + reelID);
                    //make sure the flying sprite is hidden
                    NGUITools.SetActive(flyingMGList[indexOfFlyingStar].gameObject, false);

                    // The row argument passed to the position manager is one more than this loop's
                    // position.
                    flyingMGList[indexOfFlyingStar].transform.position = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME, reelID, position + 1);
                    
                    // A new three-point path (symbol cell, midpoint, end) is built for each symbol
                    // and handed to Fly.
                    flyingPath = new Vector3[3];
                    flyingPath[0] = flyingMGList[indexOfFlyingStar].transform.position;
                    flyingPath[1] = flyingMGMidPoint.position;
                    flyingPath[2] = flyingMGFlyToEnd.position;
                    
                    // Turned back on only after it has been moved onto the symbol cell.
                    NGUITools.SetActive(flyingMGList[indexOfFlyingStar].gameObject, true);
                    flyingMGList[indexOfFlyingStar].Fly(flyingPath);

                    hasSymbols = true;
                }
            }
        }

        return hasSymbols;
    }

    void PlayAllBonusAnimation()
    {        
        //if there are still star symbols to add
        if(currBonusLeftToAdd > 0)
        {
            // Each star step waits duration + extraWaitBetween (1.15 s with the handler's default
            // values). When no stars remain, the panel closes after delay + duration (1.5 s with
            // defaults).
            Invoke("PlayBonusAnimation", animationHandler.duration + animationHandler.extraWaitBetween); //timing = delay between coins flying in + animationHandler.duration            
        }
        else
        {
            Invoke("EndOfFreeSpinBonusAddition", animationHandler.delay + animationHandler.duration);            
        }
    }

    void PlayBonusAnimation()
    {
        // Decrements before writing the label, so the label shows how many stars are still to
        // come.
        currBonusLeftToAdd -= 1;
        freeSpinBonusLabel.text = currBonusLeftToAdd.ToString();

        animationHandler.PlayTween();
        //update the total won label in the middle of animation handler
        Invoke("UpdateLabelsEndSpin", animationHandler.duration); // timing - coins flyig in and exploding

        // Schedules the next step straight away. The chain stops once currBonusLeftToAdd reaches
        // zero.
        PlayAllBonusAnimation();
    }

    void UpdateTotalWinningLabel()
    {
        totalWonLabel.SetText(atlantisMachine.totalFreespinPayout);
    }

    void UpdateBonusLabel()
    {
        freeSpinBonusLabel.text = atlantisMachine.totalFreespinBonusSymbols.ToString();
    }

    void UpdateLabelsEndSpin()
    {
        decimal payout = 0;

        // The zero checks guard the division. Once no stars are left, the full totalFreespinPayout
        // is shown.
        if (atlantisMachine.totalFreespinBonusSymbols != 0 && currBonusLeftToAdd != 0)
        {
            // Example: extra bonus 300 over 3 symbols with 2 still to add gives
            // totalFreespinPayout - 100 * 2, so each counted star adds 100.
            payout = atlantisMachine.totalFreespinPayout - (atlantisMachine.finalFreespinExtraBonus / atlantisMachine.totalFreespinBonusSymbols) * currBonusLeftToAdd;
        }
        else
        {
            payout = atlantisMachine.totalFreespinPayout;
        }

        totalWonLabel.SetText(payout);

    }

    void EndOfFreeSpinBonusAddition()
    {
        MonoSingleton<FreeSpinUI>.Instance.SpinResults();

        // Hiding the panel means the next Show runs OnEnable again, which resets the labels and
        // hides the flyers.
        NGUITools.SetActive(this.gameObject, false);
    }
}
