/*
 * Shows a phoenix respin panel whose orbs light one per multiplier step. On phoenix machines,
 * OnSpinStarted passes the machine's credit winnings multiplier to UpdatePhoenix and refreshes the
 * respin count. OnSpinEnded opens the panel when a respin sequence begins and closes it when the
 * sequence ends, posting notifications that hide or show the bet controls. activeCount and
 * lastMult persist across spins and reset whenever the multiplier drops.
 */
using UnityEngine;

public class FlamingPhoenixMiniDisplay : MonoBehaviour 
{
	[System.Serializable]
	public class PhoenixOrb
	{
		public ParticleSystem fireEffect;
	    public ParticleSystem blastEffect;
		public GameObject orbSpriteGrp;
		public GameObject activeOrbGrp;
		public GameObject flameTextureGrp;
	    public UILabel phoenixMultiplierLabel;
	}

	public GameObject display;
	public PhoenixOrb[] phoenix;
	public UILabel phoenixRespinsLeft;
	
	public Color disabledColor = Color.grey;
    public Color activeColor = Color.yellow;
    /// <summary>
    /// Index of the highest lit orb, where -1 means no orb is lit.
    /// </summary>
    private int activeCount  = -1;
    /// <summary>
    /// Last multiplier seen. It starts at 1, so the first rise above 1 lights orb 0.
    /// </summary>
    private decimal lastMult = 1m;

	void Awake()
	{
		Initialize();
	}

	void OnEnable()
	{
		// Turns every orb off but keeps activeCount and lastMult. Because an unchanged multiplier
		// returns early in UpdatePhoenix, the orbs stay dark until the multiplier changes.
		SetUpDisplay(-1);
	}

	void Initialize()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");

		// Starts hidden, which also posts the notification that shows the bet controls.
		DisplaySetActive(false);
	}

	void OnSpinStarted(Notification n)
	{
		//set up the multipliers for the current machine state
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == 
			SlotMachine.MachineType.FlamingPhoenix
         || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == 
			SlotMachine.MachineType.PhoenixDeluxe) 
		{
           UpdatePhoenix(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.creditWinningsMult);
		}
        phoenixRespinsLeft.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.RESPIN).ToString();
	}

	void OnSpinEnded(Notification n)
	{
		// A respin sequence is starting, because the next token is a respin and this spin was not
		// one.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == 
			SlotMachine.SpinType.RESPIN && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType != SlotMachine.SpinType.RESPIN) 
		{
			DisplaySetActive(true);
		}
		
		// The last respin has just finished, because this spin was a respin and the next token is
		// not.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == 
			SlotMachine.SpinType.RESPIN && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.RESPIN)
        {
			DisplaySetActive(false);
		}
        phoenixRespinsLeft.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.RESPIN).ToString();
	}
    
    private void UpdatePhoenix(decimal multiplier)
    {
        // An unchanged multiplier leaves the orbs untouched.
        if (lastMult == multiplier) 
		{
            return;
        }

        // Each rise lights one more orb, however large the rise, so the sequence 1, 2, 3 gives
        // activeCount 0 and then 1.
        if (multiplier > lastMult) 
		{
            lastMult = multiplier;
            ++activeCount;
        } 
		else if (lastMult != multiplier)
		{
            // Any drop clears the orbs and resets lastMult to 1, not to the new value. A drop from
            // 5 to 2 clears the orbs, and a following spin at 2 counts as a rise that lights orb
            // 0.
            activeCount = -1;
            lastMult = 1m;
        }
        SetUpDisplay(activeCount);
    }
    
    private void SetUpDisplay(int count)
    {
        for (int i = 0; i < phoenix.Length; i++) 
		{
            // A count of -1 turns all orbs off. Otherwise orbs 0 through count are lit, and a
            // count past the array end lights them all.
            if (count == -1)
			{
                PhoenixSetActive(i, false);
            }
			else
			{
                PhoenixSetActive(i, (i <= count));
            }
        }
    }

    private void DisplaySetActive(bool isActive)
    {
        NGUITools.SetActive(display, isActive);
        if (isActive) 
		{
            NotificationCenter.DefaultCenter.PostNotification(this, "OnHideBetControls");
   		}
		else
		{
            NotificationCenter.DefaultCenter.PostNotification(this, "OnShowBetControls");
   		}
	}

	private void PhoenixSetActive(int index, bool isActive)
	{
		PhoenixOrb node = phoenix[index];
		if (isActive) 
		{
          	node.fireEffect.Play(true);
		    node.blastEffect.Play();
		    node.flameTextureGrp.SetActive(true);

		    node.activeOrbGrp.SetActive(true);
		    node.orbSpriteGrp.SetActive(true);
		} 
		else 
		{
			node.fireEffect.Stop(true);
		    node.flameTextureGrp.SetActive(false);
		    // An inactive orb keeps its base sprite visible and hides only its active group and
		    // flame. The blast effect is not stopped here.
		    node.orbSpriteGrp.SetActive(true);
		    node.activeOrbGrp.SetActive(false);
		}
        // With t fixed at 0 or 1, the lerp simply picks disabledColor or activeColor.
        node.phoenixMultiplierLabel.color = Color.Lerp(disabledColor, activeColor, (isActive) ? 1.0f : 0.0f);
	}
}
