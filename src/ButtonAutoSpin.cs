/*
 * Drives the spin button: a short press spins or stops the reels, holding it for activateTime
 * seconds starts autospin, and a short press while autospin runs cancels it. The label follows the
 * last reel state through notifications and can show a 2X video-reward prompt. Autospin and manual
 * spins are refused while the next token is a free spin or respin, and an opened store or an
 * engine cancel notification ends autospin. Update measures the hold, and OnPress starts and ends
 * it.
 */
using UnityEngine;

public class ButtonAutoSpin : MonoBehaviour
{
    [SerializeField]
    float activateTime = 2f;
    [SerializeField]
    private Transform showWhenOn;
    [SerializeField]
    private Transform showWhenOff;
    [SerializeField]
    private UILabel spinLabel;
    private string _2x = "2X";
    [SerializeField]
    private UIButton button;
    private bool set2xVideoReward = false;

    //=================================
    // Class Instance References
    //=================================
    
    private static ButtonAutoSpin mInstance = null;

    /// <summary>
    /// Looks the button up in the scene on first use and caches it; returns null with a warning if
    /// none exists. Start also stores itself here.
    /// </summary>
    public static ButtonAutoSpin Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = (ButtonAutoSpin)GameObject.FindObjectOfType(typeof(ButtonAutoSpin));
                
                if (mInstance == null)
                {
                    Debug.LogWarning("ButtonAutoSpin is not in the scene and something is trying to access it.");
                }
            }

            return mInstance;
        }
    }

    public bool Set2xVideReward
    {
        get { return set2xVideoReward; }
        set { set2xVideoReward = value; }
    }

    //=================================
    // Class Implementation
    //=================================

    void Awake() {
        button = gameObject.GetComponent(typeof(UIButton)) as UIButton;

        // Each registered name matches a handler method on this component.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStateChanged");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreOpened");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_CancelAutospin");
    }

    void OnSlotsEngine_CancelAutospin()
    {
            CancelAutoSpin();
    }

    /// <summary>
    /// On Store Opened, we cancel autospin.
    /// </summary>
    /// <param name="n"></param>
    void OnStoreOpened(Notification n)
    {
        if(autoSpinActive)
        {
            CancelAutoSpin();
        }
    }

    public bool autoSpinActive;

    /// <summary>
    /// Spinning or stopping shows stop; idle and any other state show spin! or 2X, with the button
    /// disabled while the next token is a respin.
    /// </summary>
    void OnSpinStateChanged(Notification notification = null )
    {
        Reel.ReelState state = MonoSingleton<ReelsManager>.Instance.GetLastReelState();
        string value = spinLabel.text;
        switch(state)
        {
            case Reel.ReelState.spinning:
                value = "stop";
                button.isEnabled = true;
                break;
            case Reel.ReelState.stopping:
                value = "stop";
                button.isEnabled = true;
                break;
            case Reel.ReelState.idle:
                value = "spin!";
                if (set2xVideoReward) {
                    value = _2x;
                }
                
                button.isEnabled = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN ? false : true;
                break;
            default:
                value = "spin!";
                if (set2xVideoReward) {
                    value = _2x;
                }
                button.isEnabled = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN ? false : true;
                break;
        }

        // update state of text
        spinLabel.text = Localization.Localize( value, "", false);
    }

    private void Start()
    {
        spinLabel.text = Localization.Localize("spin!", "", false);
        // Autospin starts off, and the on/off visuals are synced to that.
        mInstance = this;
        autoSpinActive = false;
        // make sure the label is correct at start
        RefreshCheckboxLabel();
    }

    void Update()
    {
        if(holding)
        {
            // Unscaled time keeps the hold threshold in real seconds under slowed, sped-up or
            // paused time.
            holdTime += Time.unscaledDeltaTime;

            // The hold fires here as soon as the threshold is reached, while the finger is still
            // down; clearing holding makes the later release a no-op in holdRelease.
            if(holdTime >= activateTime)
            {
                holdRelease();

                holdTime = 0f;
                holding = false;
            }
        }
    }

    float holdTime = 0f;
    bool holding = false;

    //================================
    // UICamera Events
    //================================

    void OnPress(bool isDown)
    {
        // Presses are ignored until the reels are initialized, so no hold starts before then.
        if (!MonoSingleton<ReelsManager>.Instance.IsInitialized)
            return;

        if(isDown)
        {
            holdPress();
        }
        else if(!isDown)
        {
            holdRelease();
        }
    }

    void holdPress()
    {
        holdTime = 0f;
        holding = true;
    }

    void holdRelease()
    {
        if(!holding)
            return;
        // Example with activateTime 2: a release after 1.2 seconds takes the short-press path; one
        // after 2 seconds starts autospin, though Update normally gets there first.
        if(holdTime >= activateTime)
        {
            StartAutoSpin();
        }
        else
        {
            // add special case here to cancel if pressed and in autoplay
            if( autoSpinActive){
                // A short press during autospin only tries to cancel it and never also spins.
                CancelButtonPressed(); 
                holdTime = 0f;
                holding = false;
                return;
            }

            StartOrStopSpin();
        }

        holdTime = 0f;
        holding = false;
    }


    //================================
    // Display Update
    //================================


    private void CancelButtonPressed() {
        // Cancelling only applies during a normal spin whose next spin is also normal: a queued
        // normal token, or none (the next spin is then paid as a normal one).
        if( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType != SlotMachine.SpinType.NORMAL )
            return;
        if( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.NORMAL || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.NONE) {
            CancelAutoSpin();
        }
    }

    public void StartAutoSpin()
    {
        // do not allow autospin if next token is freespins ( causes loop )
        if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.FREESPIN && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.RESPIN ) {
            
            // The start sound plays only on the change from off to on; repeated holds while active
            // just call Game.StartAutoSpin again.
            if( autoSpinActive == false ){
                MonoSingleton<SlotsSounds>.Instance.PlaySound( MonoSingleton<SlotsSounds>.Instance.controls.autoSpinStart,"UI", false );
            }

            autoSpinActive = true;

            Game.StartAutoSpin();

            RefreshCheckboxLabel();
        }
        else if (Application.isEditor) {
            // Refusals are logged as errors in the editor and as plain logs in builds; respin
            // tokens are refused too.
            Debug.LogError("Not allowing AutoSpin (PRESSED WHEN NEXT TOKEN IS FREESPIN).. " + MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken().ToString() );
        }
        else {
            Debug.Log("Not allowing AutoSpin (PRESSED WHEN NEXT TOKEN IS FREESPIN).. " + MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken().ToString());
        }
    }
    private void StartOrStopSpin() {
        // do not allow manual spin if next token is freespins ( causes loop )
        if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.FREESPIN && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.RESPIN ) {
            // The press is forwarded to ReelsManager unchanged; with a free spin or respin token
            // next it is dropped silently.
            MonoSingleton<ReelsManager>.Instance.SpinButtonPressed();
        }
        else {
            return;
        }
    }

    public void CancelAutoSpin()
    {
        // The stop sound plays only if autospin was on, but Game.StopAutoSpin, cancelling pending
        // Invoke calls on this component and the visual refresh happen every time.
        if( autoSpinActive )
            MonoSingleton<SlotsSounds>.Instance.PlaySound( MonoSingleton<SlotsSounds>.Instance.controls.autoSpinStop, "UI", false );

        autoSpinActive = false;

        Game.StopAutoSpin();
        CancelInvoke();

        RefreshCheckboxLabel();
    }


    void RefreshCheckboxLabel()
    {
        // Exactly one of the two indicators is visible at a time.
        NGUITools.SetActive(showWhenOn.gameObject, autoSpinActive);
        NGUITools.SetActive(showWhenOff.gameObject, !autoSpinActive);
    }

    public void videoReward() {
        
        // Does nothing unless the 2X flag is set; otherwise runs the rewarded-video callback if
        // one is registered and shows the 2X label without localizing it.
        if (!set2xVideoReward) {
            return;
        }
        if (AdsWrapper.RewardedVideosCallback != null) {
            AdsWrapper.RewardedVideosCallback();
        }
        spinLabel.text = _2x;
    }

    void ShowAutoIsActive()
    {
        GoTweenConfig tweenConfig = new GoTweenConfig();
        // Shakes the button's position for 0.2 seconds.
        tweenConfig.shake(new Vector3(0.25f, 1f, 0f), GoShakeType.Position, 1, true);
        Go.to(this.transform, 0.2f, tweenConfig);
    }

}
