/*
 * Runs the free-spin overlay for a ThunderBuffaloSlotMachine. After each spin it flies a marker
 * from every free-spin symbol to a fixed end point, and on arrival it plays a particle burst and
 * shows a "+N" free spins badge. Wild symbols get multiplier labels that grow in powers of three
 * through WinBoxes, and the count resets at each spin start. When the last free spin of a run
 * ends, the overlay optionally waits, resets, calls FreeSpinUI.SpinResults and deactivates itself.
 * Awake needs SlotsEngine.Instance.machine to be set already.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FreeSpinsThunderBuffalo : MonoBehaviour {

	/****PRIVATE VARIABLE****/
	private const float TIME_FOR_COINS_TO_FLY_IN = 1.75f;
	/// <summary>
	/// Wait before EndOfFreeSpins when the final payout is positive; a zero payout ends the run
	/// with no delay.
	/// </summary>
	private const float TIME_TO_WAIT_AT_END = 3.2f;
	/// <summary>
	/// Starting tween scale for a wild's highlight box; the first multiplier hit uses this value
	/// unchanged.
	/// </summary>
	private const float INITIAL_SCALE_MULTIPLIER = 1.5f;
	/// <summary>
	/// Added per extra hit. For example, the third hit gives 1.5 + 2 * 0.075 = 1.65.
	/// </summary>
	private const float INCREMENT_SCALE_MULTIPLIER = 0.075f;

	[SerializeField]
	private UILabel spinsRemainingLabel;
	[SerializeField]
	private CountUpLabel totalWonLabel; //from the bottom status bar
	[SerializeField]
	private FlyToTarget flyingMGprefab;
	[SerializeField]
	private GameObject flyingMGParentGroup;
	[SerializeField]
	private Transform flyingMGMidPoint;
	[SerializeField]
	private Transform flyingMGFlyToEnd;
	[SerializeField]
	private GameObject freeSpinsAddedEffect;
	[SerializeField]
	private UILabel freeSpinsAddedEffectLabel;
	[SerializeField]
	private float freeSpinsAddedEffectHideDelay;
	[SerializeField]
	private ParticleSystem freeSpinParticleBurst;

	public GameObject freeSpinCoinDestination;

	private SlotsEngine slotsEngine = null;
	private ThunderBuffaloSlotMachine thunderBuffaloMachine = null;
	/// <summary>
	/// Pool of numberOfReels * numberOfRows markers, one for each grid cell, created in Awake.
	/// </summary>
	private List<FlyToTarget> flyingMGList = new List<FlyToTarget>();
	private Vector3[] flyingPath;
	/// <summary>
	/// Number of ShowThunderBuffaloMultiplier calls since the last reset; it sets both the 3^n
	/// label and the box scale.
	/// </summary>
	private int multiWildSymbolHit;

	/****PRIVATE METHODS****/
	private void Awake()
	{
		// Each observed notification name matches a method on this component that handles it.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_Postspin");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateThunderBuffaloSpins");
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowThunderBuffaloMultiplier");

		slotsEngine = SlotsEngine.Instance;
		// Precondition: the machine must be a ThunderBuffaloSlotMachine, because the cast gives
		// null otherwise and the loop below then throws.
		thunderBuffaloMachine = slotsEngine.machine as ThunderBuffaloSlotMachine;

		#region instantiate fly objects
		for(int i=0; i < thunderBuffaloMachine.numberOfReels; i++)
		{
			for(int j=0; j < thunderBuffaloMachine.numberOfRows; j++)
			{
				GameObject GO = NGUITools.AddChild(flyingMGParentGroup, flyingMGprefab.gameObject);
				FlyToTarget script = GO.GetComponent<FlyToTarget>();
				flyingMGList.Add(script);
			}
		}
		#endregion
	}

	/// <summary>
	/// Each time the overlay is enabled it refreshes both labels, hides every marker, resets the
	/// multiplier and hides the "+N" badge, so it always opens in a clean state.
	/// </summary>
	private void OnEnable()
	{
		UpdateTotalWinningLabel();
		UpdateSpinsRemainingLabel();
		for(int k=0; k < flyingMGList.Count;k++)
		{
			NGUITools.SetActive(flyingMGList[k].gameObject, false);
		}
		ResetThunderBuffaloMultiplier();
		HideUpdateSpinsRemaining();
	}

	/****PUBLIC METHODS****/
	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
	}

	private void OnSpinStarted()
	{
		ResetThunderBuffaloMultiplier();
		UpdateSpinsRemainingLabel();
	}

	private void OnSlotsEngine_Postspin()
	{
		// Start: Play the GetBonusFromReel animation for Bonus Symbols
		PlayGetBonusFromReelAnimation();
		// End: Play the GetBonusFromReel animation for Bonus Symbols
	}

	private void OnSpinEnded()
	{
		// Only the last free spin qualifies: the current spin is FREESPIN and the next token is
		// not.
		if(thunderBuffaloMachine.spinType == SlotMachine.SpinType.FREESPIN && thunderBuffaloMachine.NextToken() != SlotMachine.SpinType.FREESPIN)
		{
			Invoke("EndOfFreeSpins", thunderBuffaloMachine.finalCreditPayout > 0 ? TIME_TO_WAIT_AT_END : 0);
		}

		// Scheduled after every spin end, whether free or not.
		Invoke("UpdateTotalWinningLabel", TIME_FOR_COINS_TO_FLY_IN);
	}

	private void PlayGetBonusFromReelAnimation()
	{
		for(int i=0; i < thunderBuffaloMachine.numberOfReels; i++)
		{
			for(int j=0; j < thunderBuffaloMachine.numberOfRows; j++)
			{
				if(thunderBuffaloMachine.GetSymbol(i,j) == SlotMachine.SYMBOL_FREESPIN)
				{
					// Gives a distinct slot for each cell. For example, with 5 reels, reel 2 row 1
					// maps to 1 * 5 + 2 = 7.
					int tempPosition = j * thunderBuffaloMachine.numberOfReels + i;
					NGUITools.SetActive(flyingMGList[tempPosition].gameObject, false);
					// The row is passed as j + 1 to GetPosition; GoldenDragonUI applies the same
					// offset.
					flyingMGList[tempPosition].transform.position = SymbolPositionManager.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME, i, j+1);
					// Three-point path: from the symbol, through the shared midpoint, to the
					// shared end point.
					flyingPath = new Vector3[3];
					flyingPath[0] = flyingMGList[tempPosition].transform.position;
					flyingPath[1] = flyingMGMidPoint.position;
					flyingPath[2] = flyingMGFlyToEnd.position;
					NGUITools.SetActive(flyingMGList[tempPosition].gameObject, true);
					flyingMGList[tempPosition].setAlphaToZeroOnComplete = true;
					flyingMGList[tempPosition].destinationReachedTarget = gameObject;
					// Names the method on this object to be called on arrival.
					flyingMGList[tempPosition].reachedMessage = "OnSymbolDestinationReached";
					flyingMGList[tempPosition].Fly(flyingPath);
				}
			}
		}
	}
	
	void UpdateTotalWinningLabel()
	{	
		// Shows the running free-spin payout, not the win from this spin alone.
		totalWonLabel.SetText(thunderBuffaloMachine.totalFreespinPayout);
	}
	
	void UpdateSpinsRemainingLabel()
	{
		spinsRemainingLabel.text = thunderBuffaloMachine.GetTokenCount(SlotMachine.SpinType.FREESPIN).ToString();
	}

	void UpdateThunderBuffaloSpins()
	{
		// For example, freespinsGained = 3 shows "+3".
		freeSpinsAddedEffectLabel.text = string.Format("+{0}", thunderBuffaloMachine.freespinsGained);
		NGUITools.SetActive(freeSpinsAddedEffect, true);
		UpdateSpinsRemainingLabel();
		// Each call schedules another hide, so the badge hides one delay after the earliest
		// pending call.
		Invoke("HideUpdateSpinsRemaining", freeSpinsAddedEffectHideDelay);
	}

	void HideUpdateSpinsRemaining()
	{
		NGUITools.SetActive(freeSpinsAddedEffect, false);
	}
	
	void ShowThunderBuffaloMultiplier(Notification notif)
	{
		// With no "reelNumber" in the notification, the loop below runs up to the last reel,
		// numberOfReels - 1.
		int reelNumber = thunderBuffaloMachine.numberOfReels - 1;
		if(notif != null)
		{
			if(notif.data.Contains("reelNumber"))
			{
				// The loop below covers reels 0 through reelNumber inclusive.
				reelNumber = (int)notif.data["reelNumber"];
			}
		}

		// Incremented before use, so the first call shows 3X, the second 9X and the third 27X.
		multiWildSymbolHit++;
		for(int i=0; i <= reelNumber; i++)
		{
			for(int j=0; j < thunderBuffaloMachine.numberOfRows; j++)
			{
				if(thunderBuffaloMachine.GetSymbol(i,j) == SlotMachine.SYMBOL_WILD)
				{
					MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(i,j).SetValue(string.Format("{0}X", Math.Pow(3,multiWildSymbolHit)));

					float sizeMultiplier = INITIAL_SCALE_MULTIPLIER + (multiWildSymbolHit-1) * INCREMENT_SCALE_MULTIPLIER;
					MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(i,j).SetTweenScaleFrom(new Vector3(sizeMultiplier, sizeMultiplier, 1));

					MonoSingleton<WinBoxes>.Instance.AddWinBox(i, j, 0, Color.clear, true, -1, true, true);
				}
			}
		}
	}

	void ResetThunderBuffaloMultiplier()
	{
		multiWildSymbolHit = 0;

		for(int i=0; i < thunderBuffaloMachine.numberOfReels; i++)
		{
			for(int j=0; j < thunderBuffaloMachine.numberOfRows; j++)
			{
				// Resets the scale of every cell's highlighter, not only cells that hold wilds.
				MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(i,j).SetTweenScaleFrom(new Vector3(INITIAL_SCALE_MULTIPLIER, INITIAL_SCALE_MULTIPLIER, 1));
			}
		}
	}

	void EndOfFreeSpins()
	{
		// Resets the multiplier first, then hands off to FreeSpinUI for the results, then hides
		// this overlay.
		ResetThunderBuffaloMultiplier();
		MonoSingleton<FreeSpinUI>.Instance.SpinResults();

		NGUITools.SetActive(gameObject, false);
	}

	/***ANIMATION FLAGS***/
	void OnSymbolDestinationReached()
	{
		// Runs once for each arriving marker, so three free-spin symbols give three bursts and
		// three badge refreshes.
		freeSpinParticleBurst.Play();
		UpdateThunderBuffaloSpins();
	}
}
