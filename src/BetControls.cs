/*
 * Shows the current bet in a popup label and handles the plus and minus bet buttons. With no
 * current game event, the bet moves through SlotsEngine's increment and decrement and the label
 * shows a formatted price. During a game event the buttons cycle a plain bet level from 1 to 10,
 * and that number is shown. SetText formats the amount, and only after the first LateUpdate does a
 * change play highlight tweens and a raised or lowered sound. Any bet change cancels autospin.
 */
using UnityEngine;
using System.Collections.Generic;

public class BetControls : MonoBehaviour
{
    /// <summary>
    /// Filled on first access by searching the scene, then cached.
    /// </summary>
    static BetControls _instance = null;

    /// <summary>
    /// Stays false until the first LateUpdate, so SetText calls before then update the label
    /// without effects or sounds.
    /// </summary>
    bool initialized = false;

    public UITweener betHighlight1 = null;
    public UITweener betHighlight2 = null;

    public UIPanel betChangedPanelActivate = null;

    //Label to adjust based on bet controls
    public UILabel betPopupLabel = null;

    [SerializeField]
    private UILabel betUnlitLabel = null;

    public bool displayMultipliedBets = true;
    /// <summary>
    /// Amount last shown by SetText; the raise or lower sound plays only when this is above zero,
    /// so the first change from 0 is silent.
    /// </summary>
    private decimal lastBet = 0;

    string minBetString = "0.10";
    List<string> betList = new List<string>();

    LimitIntLabelTextSize labelSizeLimiter = null;

    public static bool debugLog = false;
    
    public static BetControls Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<BetControls>();
            }
            return _instance;
        }
    }

    public void Awake()
    {
        // betPopupLabel must be assigned, or Awake fails here.
        labelSizeLimiter = betPopupLabel.GetComponent<LimitIntLabelTextSize>();
    }

    void OnEnable()
    {
        // Outside an event the bet is stepped up and back down before the list is rebuilt; passing
        // false keeps the list rebuild from overwriting the label with the minimum bet.
        if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent == null ) {
            MonoSingletonSelfGenerating< SlotsEngine >.Instance.IncrementBet();
            MonoSingletonSelfGenerating< SlotsEngine >.Instance.DecrementBet();
            UpdateBetPopupChoices(false);
            SetText();
        }else {
            // During an event the label shows the raw level number rather than a price.
            SetLabelText( SlotsEngine.betLevelSelection.ToString() );
        }
    }

    void LateUpdate()
    {
        if (!initialized) {
            SetText();
            initialized = true;
            // Re-applied after SetText because SetText writes a price, which is wrong while an
            // event is running.
            if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent != null ) {
                SetLabelText( SlotsEngine.betLevelSelection.ToString() );
            }
        }
    }

    public void UpdateBetPopupChoices(bool selectMin = true)
    {
        if(debugLog)
        {
            Debug.LogError("BetPopupList - UPDATE BET POPUP CHOICES");
        }

        betList = MakeBetList();
        if (selectMin && betList.Count > 0)
        {
            SetLabelText(betList[0]);
        }
    }

    public void SetText()
    {
        // With displayMultipliedBets on, the shown amount is the machine's play price for the
        // selected level; otherwise it is the level value itself.
        decimal betAmount = (displayMultipliedBets) ?
            MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.PlayPriceForBetLevel(SlotsEngine.betLevelSelection) :
            SlotsEngine.betLevelSelection;

        if(debugLog)
        {
            Debug.LogError("BetPopupList - SetText: " + betAmount + ", " + SlotsEngine.betLevelSelection.ToString() + ", " + Economy.getBet(0));
        }

        string betAmountText = null;
        if (!Game.useMetricDisplay)
        {
            betAmountText = betAmount.ToString(Game.numberFormatInt);
        }
        else
        {
            // Classics passes false as the fourth argument to MetricSystem.Abbreviate, while other
            // games pass true.
            if(SlotsApp.game == GlobalGameNames.GameNames.classics) {
                betAmountText = MetricSystem.Abbreviate(betAmount, 3, true, false, 1000);
            }
            else {
                betAmountText = MetricSystem.Abbreviate(betAmount, 3, true, true, 1000);
            }
            
        }

        // Effects fire only when the shown text actually changes; e.g. lastBet 100 and a new
        // amount of 250 plays the raised sound, and a drop to 50 plays the lowered one.
        if (betPopupLabel.text != betAmountText)
        {
            if (initialized)
            {
                PlayBetChangedEffect();

                if (betAmount > lastBet && lastBet > 0)
                {
                    PlayBetChangedSound(true);
                }
                else if (betAmount < lastBet && lastBet > 0)
                {
                    PlayBetChangedSound(false);
                }
            }

            // Updated even before initialization, so the first real change is compared against the
            // amount shown at startup.
            lastBet = betAmount;
        }

        this.SetLabelText(betAmountText);

        if (SlotsApp.game == GlobalGameNames.GameNames.classics)
        {
            SetUnlitText();
        }

        if (betPopupLabel && labelSizeLimiter)
        {
            labelSizeLimiter.checkLabelDigits();
        }
    }

    private void SetUnlitText()
    {
        if (betUnlitLabel != null)
        {
            // Counts digits after the first '.'; a '.' at index 0 counts as none.
            int decimalPoints_idx = betPopupLabel.text.IndexOf(".");
            string unlitTxt = "000000";
            int numDecimalPoints = 0;

            if (decimalPoints_idx > 0)
            {
                // Example: "12.50" has its '.' at index 2 and length 5, so 5 - 3 = 2 decimals
                // gives "0000.00".
                numDecimalPoints = (betPopupLabel.text.Length - (decimalPoints_idx + 1));
            }

            switch (numDecimalPoints)
            {
                case 2:
                    unlitTxt = "0000.00";
                    break;
                case 3:
                    unlitTxt = "000.000";
                    break;
                case 4:
                    unlitTxt = "00.0000";
                    break;
                // No decimals, one decimal, or more than four keep the all-digit "000000" mask.
                default:
                    break;
            }

            betUnlitLabel.text = unlitTxt;
        }
        else
        {
            Debug.LogError("Classics needs an unlit label, please add it!");
        }
    }

    private void SetLabelText(string bet)
    {
        betPopupLabel.text = bet.ToString();
    }

    public void PlayBetChangedSound(bool betRaised)
    {
        MonoSingleton<SlotsSounds>.Instance.PlaySound(
            (betRaised) ? MonoSingleton<SlotsSounds>.Instance.controls.betRaised : MonoSingleton<SlotsSounds>.Instance.controls.betLowered,
            "UI",
            false);
    }

    public List<string> MakeBetList()
    {
        // Percentage bets are recalculated first so getBet returns current values.
        Economy.recalcPercentageBets();

        List<string> newBetList = new List<string>();
        // Builds one entry per bet level, showing either the level or its play price to match
        // SetText's mode.
        for (int i = 0; i < Economy.getBetCount(); i++)
        {
            if (!displayMultipliedBets)
            {
                newBetList.Add(Economy.getBet(i).ToString(Game.numberFormatInt));
            }
            else
            {
                newBetList.Add(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.PlayPriceForBetLevel(Economy.getBet(i)).ToString(Game.numberFormatInt));
            }
        }

        return newBetList;
    }

    public void PlayBetChangedEffect()
    {
        if (betHighlight1)
        {
            // Resetting before Play restarts a tween that is already running, so quick repeated
            // changes each flash again.
            betHighlight1.Reset();
            betHighlight1.Play(true);
        }

        if (betHighlight2)
        {
            betHighlight2.Reset();
            betHighlight2.Play(true);
        }
    }

    public void BetPlusButton()
    {
        if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent == null ) {
            MonoSingletonSelfGenerating< SlotsEngine >.Instance.IncrementBet();
            OnBetSelectionChange( MonoSingletonSelfGenerating< SlotsEngine >.Instance.machine.currentPlayPrice.ToString() );
        }else {
            // Cycles the event level 1 to 10: 4 becomes 5, and 10 wraps to 1.
            MonoSingletonSelfGenerating<SlotsEngine>.Instance.AdjustBetLevel( ( SlotsEngine.betLevelSelection > 9 ) ? 1 : SlotsEngine.betLevelSelection + 1 );
            SetLabelText( SlotsEngine.betLevelSelection.ToString() );
        }

        if (ButtonAutoSpin.Instance)
        {
            ButtonAutoSpin.Instance.CancelAutoSpin();
        }
    }

    public void BetMinusButton()
    {
        if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent == null ) {
            MonoSingletonSelfGenerating< SlotsEngine >.Instance.DecrementBet();
            OnBetSelectionChange( MonoSingletonSelfGenerating< SlotsEngine >.Instance.machine.currentPlayPrice.ToString() );
        }else {
            // Cycles downward: 5 becomes 4, and 1 wraps to 10.
            MonoSingletonSelfGenerating<SlotsEngine>.Instance.AdjustBetLevel( ( SlotsEngine.betLevelSelection < 2 ) ? 10 : SlotsEngine.betLevelSelection - 1 );
            SetLabelText( SlotsEngine.betLevelSelection.ToString() );
        }

        if (ButtonAutoSpin.Instance)
        {
            ButtonAutoSpin.Instance.CancelAutoSpin();
        }
    }

    //Bet was changed, do some subsequent actions
    public void OnBetSelectionChange(string selected)
    {
        // The notification always goes out; the panel is then opened if hidden, or its tip info is
        // refreshed if already shown.
        NotificationCenter.DefaultCenter.PostNotification(this, "OnBetSelectionChange");
        if (betChangedPanelActivate)
        {
            if (!betChangedPanelActivate.gameObject.activeSelf)
            {
                NGUITools.SetActive(betChangedPanelActivate.gameObject, true);
            }
            else
            {
                if (MonoSingleton<UIChangeBetTipInfo>.Instance != null)
                {
                    MonoSingleton<UIChangeBetTipInfo>.Instance.Refresh();
                }
            }
        }
    }
}
