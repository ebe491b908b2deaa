/*
 * Runs a treasure chest popup: it appears closed, shakes open on a tap, shows chip, free-spin and
 * multiplier rewards read from the current slot machine, then submits the battle arena and fades
 * out. Control moves through timed steps. The click starts two half-second shake tweens, and when
 * the position shake completes it calls Play. Play schedules OnAnimationComplete two seconds
 * later, which starts a 1.4 second coroutine for the arena submit and a two-second delayed
 * FadeOut. FadeOut closes the window after the first panel tween ends. Reset runs on Awake and
 * OnDisable, so each showing starts from the same state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestPickerUI : MonoBehaviour
{
    [SerializeField] private Collider treasureButton;
    [SerializeField] private GameObject tapLabel;
    [SerializeField] private GameObject chestRays;
    [SerializeField] private GameObject chestTopClosed;
    [SerializeField] private GameObject chestTopOpened;
    [SerializeField] private GameObject punchScaleNode;
    [SerializeField] private UICenterableGrid centerableGrid;
    [SerializeField] private shake chestShaker;
    [SerializeField] private GameObject chestFX;

    [Header("Sounds")]
    [SerializeField] private AudioClip appearSound;
    [SerializeField] private AudioClip openSound;
    
    [Header("Chest Pick Treasures")]
    [SerializeField] private ChestPickTreasure[] treasures;

    /// <summary>
    /// One reward token in the chest, with its amount label and LagPosition follower.
    /// </summary>
    [System.Serializable]
    public class ChestPickTreasure
    {
        public UILabel label;
        public GameObject token;
        public LagPosition lag;

        public void SetLabel(string t)
        {
            this.label.text = t;
        }

        public void SetActive(bool isActive)
        {
            NGUITools.SetActive(this.token, isActive);
        }

        public void SetPosition(Vector3 pos)
        {
            this.token.transform.localPosition = pos;
            // The lag follower is zeroed relative to its parent so it does not trail in from an
            // old position.
            this.lag.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Ray tweens, played forward together when the chest is tapped.
    /// </summary>
    [SerializeField] private TweenAlpha[] chestRaysTA = new TweenAlpha[4];
    /// <summary>
    /// Fade tweens for the window; FadeOut times CloseWindow from the first of these only.
    /// </summary>
    [SerializeField] private TweenAlpha[] panelAlphas = new TweenAlpha[2];

    [Header("Open Shake")]
    [SerializeField] private Vector3 positionMagnitude = Vector3.zero;
    [SerializeField] private Vector3 rotationMagnitude = Vector3.zero;
    [SerializeField] private float duration = 2f;
    

    void Awake()
    {
        // The click handler is registered once, in Awake, so reopening the window adds no
        // duplicates.
        UIEventListener.Get(this.treasureButton.gameObject).onClick += OnChestClick;
        this.Reset();
    }

    void OnEnable()
    {
        // Drops any pending Invoke left from a previous showing, such as FadeOut or CloseWindow,
        // so it cannot close this one.
        this.CancelInvoke();
        this.SetTreasureButton(false);
        SoundManager.PlaySFX(appearSound);
    }
    void OnChestClick(GameObject sender)
    {
        // Disabled at once so a second tap cannot start the opening twice.
        this.SetTreasureButton(false);
        PunchOpen();
    }
    void OnDisable()
    {
       this.Reset();
    }

    #region Public API
    public void OpenWindow()
    {
        NGUITools.SetActive(this.gameObject, true);
    }



    public void CloseWindow()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void DelayCloseWindow(float delay) {
        // A zero or negative delay fades at once. Otherwise FadeOut runs by name through Invoke,
        // which CancelInvoke in OnEnable can stop.
        if (delay<=0) {
            this.FadeOut();
        } else {
            this.Invoke ("FadeOut", delay);
        }
    }

    private void ShowItem(int index, bool isShowing)
    {
        this.treasures[index].SetActive(isShowing);
    }

    private void SetItemLabel(int index, string amount)
    {
        this.treasures[index].SetLabel(amount);
    }

    /// <summary>
    /// Treasure slots are fixed by position: 0 holds chips, 1 free spins, 2 the multiplier.
    /// </summary>
    public void SetChips(string amount)
    {
        this.treasures[0].SetLabel(amount);
    }

    public void SetSpins(string txt)
    {
        this.treasures[1].SetLabel(txt);
    }

    public void SetMulti(string txt)
    {
        this.treasures[2].SetLabel(txt);
    }

    public void RewardsToShow(bool showChips, bool showSpins, bool showMulti)
    {
        this.ShowItem(0, showChips);
        this.ShowItem(1, showSpins);
        this.ShowItem(2, showMulti);
    }
    private void OpenChest(bool isOpen)
    {
        NGUITools.SetActive(this.chestTopClosed, isOpen == false);
        NGUITools.SetActive(this.chestRays, isOpen == false);
        NGUITools.SetActive(this.tapLabel, isOpen == false);
        // The closed lid, rays and tap hint are shown exactly when the open lid and effects are
        // hidden, and the reverse; opening also stops the idle shaker.
        NGUITools.SetActive(this.chestTopOpened, isOpen == true);
        NGUITools.SetActive(this.chestFX, isOpen == true);

        if(isOpen == true)
            chestShaker.Stop();
    }
    private void TreasureButtonEnabled()
    {
        this.SetTreasureButton(true);
    }

    private void SetTreasureButton(bool isEnabled)
    {
        this.treasureButton.enabled = isEnabled;
    }

    private void PlayChestRaysTA(bool direction)
    {
        for(int i=0; i< this.chestRaysTA.Length; i++)
        {
            this.chestRaysTA[i].Play(direction);
        }
    }


    public void TotalTreasureSetup( decimal chips, int spins, int multi )
    {
        this.SetChips("+" + chips.ToString(Game.numberFormatInt));
        this.SetSpins("+" + spins);
        this.SetMulti(multi.ToString());
        // Example: chips 0, spins 5 and multi 1 show only the spins token, labelled "+5". The
        // multiplier token appears only above 1, so the default 0 from GetMultiplier hides it.
        this.RewardsToShow(chips > 0, spins > 0, multi > 1 );
    }
    #endregion

    public void Reset()
    {        
        for (int i = 0; i < treasures.Length; i++)
        {
            // Tokens are parked 512 units below their slot and hidden until the next opening.
            this.treasures[i].SetPosition(new Vector3(0,-512,0));
            this.treasures[i].SetActive(false);
        }
        this.OpenChest(false);            
    }
  
    private void ResetTransforms()
    {
        this.punchScaleNode.transform.localPosition = Vector3.zero;
        this.punchScaleNode.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

   
#region Opening Chest

    void Play()
    {
        // The shake tweens leave offsets on the punch node, so its position and rotation are
        // cleared before the open chest is shown.
        ResetTransforms();
        OpenChest(true);
        // Slot machine button setups individually
        TotalTreasureSetup(GetBonusPrize(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type), MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.freespinsGained, GetMultiplier(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type));
        // Called after the tokens' visibility is set, so the grid lays out the current set.
        centerableGrid.Reposition();

        SoundManager.PlaySFX(openSound);

        this.Invoke("OnAnimationComplete", 2.0f);
    }

    private void PunchOpen()
    {        
        // Only the position shake calls Play when it completes; both tweens last 0.5 seconds, so
        // the rotation shake ends at the same time.
        GoTweenConfig punchConfig = new GoTweenConfig().shake(this.positionMagnitude, GoShakeType.Position, 1, true).onComplete(delegate(AbstractGoTween punchComplete)
        {
            Play();
        });
        GoTweenConfig rotationConfig = new GoTweenConfig().shake(this.rotationMagnitude, GoShakeType.Eulers, 1, true);  
        Go.to(this.punchScaleNode.transform, 0.5f, punchConfig);
        Go.to(this.punchScaleNode.transform, 0.5f, rotationConfig);
        NGUITools.SetActive(this.tapLabel, false);
        this.PlayChestRaysTA(true);
    }

    

    private void OnAnimationComplete()
    {
        // Timeline from this call: arena submit at 1.4 s, fade start at 2 s, and close after the
        // first fade tween's duration plus delay plus 0.1 s.
        this.StartCoroutine(DelaySubmitArena(1.4f));
        this.DelayCloseWindow(2f);
    }
    IEnumerator DelaySubmitArena(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Unity stops a coroutine when its object is deactivated, so if the window closes first
        // the arena is not submitted here.
        MonoSingleton<FreeSpinUI>.Instance.SubmitBattleArena();
    }
    private void FadeOut()
    {
        for(int i=0; i< this.panelAlphas.Length; i++)
        {
            this.panelAlphas[i].Play(true);
        }
        // The 0.1 s margin lets the fade finish before the object is deactivated.
        this.Invoke("CloseWindow", this.panelAlphas[0].duration + this.panelAlphas[0].delay + 0.1f);
    }

#endregion
#region Totals

    private decimal GetBonusPrize(SlotMachine.MachineType machineType)
    {
         // The machine is cast to the concrete type named by its enum value; any other machine
         // type gives 0, which hides the chips token.
         switch(machineType)
        {
            case SlotMachine.MachineType.AtlantisCity:
                return ((AtlantisSlotMachine)SlotsEngine.Instance.machine).freegamePrize;
            case SlotMachine.MachineType.Chicken:
                return ((ChickenSlotMachine)SlotsEngine.Instance.machine).bonusPrize;
            case SlotMachine.MachineType.Knight:
                return ((KnightSlotMachine)SlotsEngine.Instance.machine).freegamePrize;
            case SlotMachine.MachineType.Pyramid:
                return ((PyramidSlotMachine)SlotsEngine.Instance.machine).freegamePrize;
            case SlotMachine.MachineType.GoldenDragon:
                return ((GoldenDragonSlotMachine)SlotsEngine.Instance.machine).freespinHitCreditValue;
            default:
                return 0;
        }
    }

    private int GetMultiplier(SlotMachine.MachineType machineType)
    {
        // Only Knight and Pyramid machines supply a multiplier.
        switch(machineType)
        {
            case SlotMachine.MachineType.Knight:
                return ((KnightSlotMachine)SlotsEngine.Instance.machine).colosseumMult;
            case SlotMachine.MachineType.Pyramid:
                return ((PyramidSlotMachine)SlotsEngine.Instance.machine).freegameMult;
            default:
                return 0;
        }
    }
#endregion
}
