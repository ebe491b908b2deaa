/*
 * Runs the Golden Dragon free-spin multiplier display. At each spin start it labels and shows one
 * side orb for each entry of freegameLineMultList, then animates the side orb whose multiplier
 * equals freegameLineMult. When that animation ends, OnGoldenDragonOrbCenter recolors the pooled
 * center orbs, shows the first one and plays the flame effect. Each ShowGoldenDragonMultiplier
 * sends the next center orb to a wild's cell. At spin end the orbs fly to the coin stack if there
 * was a payout, or back to the origin if not, and their return unfocuses the display.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GoldenDragonUI : MonoBehaviour {
	
	[SerializeField] private UIRadialGrid radialGrid;
	[SerializeField] private GameObject centerOrbsGroup;
	[SerializeField] private GoldenDragonOrb centerOrbPrefab;
	[SerializeField] private ParticleSystem flameBlast;
	[SerializeField] private GameObject fireLight;
	[SerializeField] private ParticleSystem flameArea;
	/// <summary>
	/// The code uses Length, so the size can vary, but every element must be assigned because each
	/// loop calls into it.
	/// </summary>
	[SerializeField] private GoldenDragonOrb[] dragonOrbs = new GoldenDragonOrb[6];

	private List<GoldenDragonOrb> centerOrbsList = new List<GoldenDragonOrb>();
	/// <summary>
	/// The side orb currently animated forward; null means nothing is focused, and UnFocusOrb then
	/// does nothing.
	/// </summary>
	private GoldenDragonOrb focusedOrb; //just a refrence
	private GoldenDragonSlotMachine goldenDragonMachine;
	/// <summary>
	/// Number of center orbs sent to wilds this spin; it is also the index of the next free orb.
	/// </summary>
	private int numOfWilds;
	
	private void Awake ()
	{
		Initialize();
	}

	private void OnEnable()
	{
		// Enabling repeats the spin-start setup so the display matches the machine before the
		// first notification arrives.
		OnSpinStarted();
    }

	private void OnDisable () {
		UnFocusOrb();
	}

	private void Initialize()
	{
		goldenDragonMachine = SlotsEngine.Instance.machine as GoldenDragonSlotMachine;

		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnGoldenDragonOrbCenter");
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowGoldenDragonMultiplier");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnGoldenDragonOrbReturn");

		//Spawn and setup orbs in centerOrbsGroup
		for(int i=0; i < goldenDragonMachine.numberOfReels; i++)
		{
			for(int j=0; j < goldenDragonMachine.numberOfRows; j++)
			{
				GameObject GO = NGUITools.AddChild(centerOrbsGroup, centerOrbPrefab.gameObject);
				GoldenDragonOrb script = GO.GetComponent<GoldenDragonOrb>();
				centerOrbsList.Add(script);
			}
		}
		// Passing the full count hides every center orb.
		CenterOrbsActive(false, centerOrbsList.Count);
	}

	private void FocusOrb(GoldenDragonOrb orb)
	{
		// Reverses every side orb first, so at most one is ever animated forward.
		UnFocusAll();

		if(orb == null)
		{
			return;
		}

		focusedOrb = orb;
		focusedOrb.Animate(true);

		CenterOrbsSetLabel(goldenDragonMachine.freegameLineMult);
	}

	private void UnFocusOrb()
	{
		if(focusedOrb == null)
		{
			return;
		}

		// Shows again the side orb that OnFocusComplete hid.
		focusedOrb.SetActive(true);
		CenterOrbsActive(false, centerOrbsList.Count);

		UnFocusAll();

		BlastEffect(false);

		focusedOrb = null;

		RepositionGrid();
	}

	private void OnFocusComplete()
	{
		// Shows only center orb 0 and hides all the others; it takes the place of the focused side
		// orb, which is hidden next.
		CenterOrbsActive(true, 1);
		focusedOrb.SetActive(false);
		BlastEffect(true);
		
		RepositionGrid();
		
	}

	private void UnFocusAll()
	{
		for(int i=0; i < dragonOrbs.Length; i++)
		{
			dragonOrbs[i].Animate(false);
		}
	}

	private void UpdateOrbs()
	{
		for(int i=0; i < dragonOrbs.Length; i++)
		{
			// For example, with 3 multipliers in the list, orbs 0 to 2 are labelled and shown and
			// orbs 3 to 5 are hidden.
			if(i < goldenDragonMachine.freegameLineMultList.Count)
			{
				dragonOrbs[i].SetUpLabel(goldenDragonMachine.freegameLineMultList[i]);
				dragonOrbs[i].SetActive(true);
			}else{
				dragonOrbs[i].SetActive(false);
			}
		}

		CenterOrbsSetLabel(goldenDragonMachine.freegameLineMult);

		RepositionGrid();
	}

	private void ResetOrbs()
	{
		CenterOrbsActive(false, centerOrbsList.Count);

		for(int i=0; i < dragonOrbs.Length; i++)
		{
			dragonOrbs[i].SetActive(false);
		}

		RepositionGrid();
	}

	private void SetEffectColors()
	{
		flameBlast.startColor = focusedOrb.effectColor;
		flameArea.startColor = focusedOrb.effectColor;
	}

	private void OnSpinStarted()
	{
		numOfWilds = 0;

		//reset positions
		for(int i=0; i < centerOrbsList.Count; i++)
		{
			centerOrbsList[i].ResetOrb();
		}
		UpdateOrbs();
		// Returns null when no side orb carries the current multiplier; FocusOrb then only
		// reverses all the orbs.
		FocusOrb(FindOrbFromMultiplier(goldenDragonMachine.freegameLineMult));
	}

	private void OnGoldenDragonOrbCenter(Notification notif)
	{
		if(notif != null)
		{
			if(notif.data.Contains("color"))
			{
				Color currentColor = (Color)notif.data["color"];
				for(int i=0; i < centerOrbsList.Count; i++)
				{
					centerOrbsList[i].sprite.color = currentColor;
				}
			}
		}

		OnFocusComplete();
	}

	private void ShowGoldenDragonMultiplier(Notification notif)
	{
		// Both keys are needed; otherwise the notification is ignored.
		if(notif == null || !notif.data.Contains("reel") || !notif.data.Contains("row")) return;

		MoveCenterOrbToWild((int)notif.data["reel"], (int)notif.data["row"]);
	}

	private void OnSpinEnded()
	{
		// With no wilds this spin, the display unfocuses at once. Otherwise the orbs' return tween
		// triggers the unfocus through OnGoldenDragonOrbReturn.
		if(numOfWilds > 0)
		{
			if(goldenDragonMachine.finalCreditPayout > 0)
			{
				for(int i=0; i < centerOrbsList.Count; i++)
				{
					// Each orb returns to its origin after the move, so OnGoldenDragonOrbReturn
					// arrives once per orb. Only the first arrival acts, because UnFocusOrb clears
					// focusedOrb.
					centerOrbsList[i].MoveToPosition(TransformPositionManager.Instance.GetPosition("BASE_COIN_STACK_CENTER").position);
				}
			}else{
				for(int i=0; i < centerOrbsList.Count; i++)
				{
					centerOrbsList[i].MoveBackToOrigin();
				}
			}
		}
		else
		{
			UnFocusOrb();
		}
	}

	private void OnGoldenDragonOrbReturn()
	{
		UnFocusOrb();
	}

	private void RepositionGrid()
	{
		radialGrid.Reposition();
	}

	private void BlastEffect(bool isActive)
	{
		if(isActive)
		{
			SetEffectColors();
			flameBlast.Play();
			flameArea.Play();
			SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.multiplierChange, "UI", false);
		}else{
			flameArea.Stop();
		}

		NGUITools.SetActive(fireLight, isActive);
	}

	private void MoveCenterOrbToWild(int col, int row)
	{
		Vector3 positionToMove = SymbolPositionManager.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME, col, row + 1);

		// numOfWilds must stay below the pool size of numberOfReels * numberOfRows.
		NGUITools.SetActive(centerOrbsList[numOfWilds].gameObject, true);

		// Passing tweenReturn false keeps this orb on the wild until the end of the spin.
		centerOrbsList[numOfWilds].MoveToPosition(positionToMove, true, false);
		numOfWilds++;

		// The unused orbs are snapped to this wild, so the next orb's tween starts from here.
		for(int k=numOfWilds; k < centerOrbsList.Count; k++)
		{
			centerOrbsList[k].SetPosition(positionToMove);
		}
	}

	private void CenterOrbsSetLabel(int multiplier)
	{
		for(int i=0; i < centerOrbsList.Count; i++)
		{
			centerOrbsList[i].SetUpLabel(multiplier);
		}
	}

	private void CenterOrbsActive(bool isActive, int affectedOrb)
	{
		for(int i=0; i < centerOrbsList.Count; i++)
		{
			// For example, affectedOrb = 1 with isActive = true shows orb 0 and hides the rest.
			if(i < affectedOrb)
			{
				NGUITools.SetActive(centerOrbsList[i].gameObject, isActive);
			}else{
				NGUITools.SetActive(centerOrbsList[i].gameObject, !isActive);
			}
		}
	}

	private GoldenDragonOrb FindOrbFromMultiplier(int multi)
	{
		for(int i=0; i < dragonOrbs.Length; i++)
		{
			if(dragonOrbs[i].multiplier == multi)
			{
				// The first matching orb wins.
				return dragonOrbs[i];
			}
		}

		return null;
	}
}
