/*
 * Free-spin display for the wealth god machine, shown in place of the normal free-spin UI while
 * enabled. On enable and at each spin start and end it refreshes the spins left, the current
 * credit multiplier with its highlighted, disabled and used markers, and the bonus glows; a change
 * of multiplier between refreshes fires the light show. UpdatePlayerStats refreshes the total
 * free-spin payout.
 */
using UnityEngine;

public class WealthGodUI : MonoBehaviour
{
	public GameObject normalFreeSpinUI;
	public UILabel spinsLeft;             
	public CountUpLabel totalWinAmount;      
	public GameObject[] bonusesGained;           
	public GameObject[] bonusGlows;
	public int[] multiplierValues;
	public GameObject[] multipliers;
	public GameObject[] multiplierGlows;
	public GameObject[] multDisabled;
	public GameObject[] multUsed;
	public LightEffects lights;
	public GameObject backgroundLightEffect;
	
	private decimal prevCreditWinningsMult;
	private WealthGodSlotMachine wealthGodMachine;
	
	// Use this for initialization
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		wealthGodMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as WealthGodSlotMachine;
	}
	
	void OnEnable()
	{
		normalFreeSpinUI.SetActive(false);
		// Zero means no previous value, so the first refresh after enabling never starts the light
		// show.
		prevCreditWinningsMult = 0;
		stopLightShow();
		updateDisplay();
	}
	
	void OnDisable()
	{
		normalFreeSpinUI.SetActive(true);
	}
	
	private void updateWinnings()
	{
		totalWinAmount.SetText(wealthGodMachine.totalFreespinPayout);
	}
	
	private void updateDisplay()
	{
		spinsLeft.text = wealthGodMachine.GetTokenCount(SlotMachine.SpinType.FREESPIN).ToString();

		// Integer steps of five spins, capped at freespinMaxMult and at least 2: spin 1 gives 10/5
		// = 2, spin 6 gives 3, spin 11 gives 4 unless the cap is lower.
		int creditWinningsMult = Mathf.Max(Mathf.Min((wealthGodMachine.freespinNumber + 9) / 5, wealthGodMachine.freespinMaxMult), 2);
		
		// fire off the lighting effect if the mult has changed
		if (prevCreditWinningsMult != creditWinningsMult && prevCreditWinningsMult != 0)
		{
			doLightShow();
		}
		else
		{
			stopLightShow();
		}

		prevCreditWinningsMult = creditWinningsMult;
		
		// multipliers, multiplierValues, multDisabled and multUsed are indexed by this count, so
		// each needs at least as many entries.
		int numMults = multiplierGlows.Length;
		for (int i = 0; i < numMults; i++)
		{
			multipliers[i].SetActive(creditWinningsMult == multiplierValues[i]);
			multiplierGlows[i].SetActive(creditWinningsMult == multiplierValues[i]);
			
			if (multDisabled[i] != null)
			{
				// A marker is disabled when its value is above the machine's maximum and counts as
				// used when within it but not current.
				multDisabled[i].SetActive((wealthGodMachine.freespinMaxMult < multiplierValues[i]));
			}
			
			if (multUsed[i] != null)
			{
				multUsed[i].SetActive((wealthGodMachine.freespinMaxMult >= multiplierValues[i] && creditWinningsMult != multiplierValues[i]));
			}
		}

		int numbonos = bonusGlows.Length;
		for (int i = 0; i < numbonos; i++)
		{
			// Every glow lights once the multiplier reaches the maximum; otherwise (freespinNumber
			// - 1) % 5 + 1 light, e.g. spin 7 lights 2.
			bonusGlows[i].SetActive(creditWinningsMult >= wealthGodMachine.freespinMaxMult || i < ((wealthGodMachine.freespinNumber - 1) % 5) + 1);
		}
	}
	
	private void OnSpinStarted()
	{
		updateDisplay();
	}
	
	private void OnSpinEnded()
	{
		updateDisplay();
	}
	
	private void UpdatePlayerStats()
	{                             
		updateWinnings();
	}
	
	// triggers off all of the lighting animations and effects
	private void doLightShow()
	{
		backgroundLightEffect.SetActive(true);
		lights.SetAllLights(true);
		lights.Idle1();
	}
	private void stopLightShow()
	{
		lights.ForceStopAllAnimations();
		
		lights.SetAllLights(false);
	}
}
