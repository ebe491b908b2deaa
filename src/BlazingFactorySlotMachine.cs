// Blazing Factory: the Blazing Sevens reels in several modes, each with its own strips and feature: Ice Diamonds respins, Ben Hur respins, Liberty Wilds free spins, Lightning Rewind, Wild Royale Gold nudges and Wild Super Stars second chances.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each mode plays its own reel set and carries at most one feature object; PrepMachine chooses the
/// set and advances feature states, SetSlotResults turns a held Ice Diamonds symbol into a
/// multiplier and may nudge, the tally overrides score Wild Super Stars scatters and Liberty Wilds
/// free spins, and ActuateResults arms the mode's feature after a normal spin and queues its
/// respin.
/// </summary>
public class BlazingFactorySlotMachine : BlazingSevensSlotMachine
{
	/// <summary>Modes in reel set order: mode k plays reelsData set k.</summary>
	public enum FactoryMode { Regular, IceDiamonds, BenHur, LibertyWilds, LightningRewind, WildRoyaleGold, WildSuperStars }

	public abstract class BlazingFeature
	{
		/// <summary>0 idle, 1 triggered on this spin, 2 playing on the respin it gave.</summary>
		public int featureState;
		/// <summary>
		/// Lets the spin code switch on the feature kind without type checks.
		/// </summary>
		public abstract BlazingFeatureType type();
	}

	/// <summary>The feature symbol turns into a 2x, 3x or 4x multiplier and its reel is held for a respin.</summary>
	public class Respin2x3x4xFeature : BlazingFeature
	{
		/// <summary>
		/// Cell where the feature symbol was found; its reel is held and SetSlotResults replaces
		/// that cell on the respin.
		/// </summary>
		public int featureReel;
		public int featureRow;
		public override BlazingFeatureType type() { return BlazingFeatureType.Respin2x3x4x; }
	}

	/// <summary>A win may rewind the reels for a free respin.</summary>
	public class RewindFeature : BlazingFeature
	{
		public override BlazingFeatureType type() { return BlazingFeatureType.Rewind; }
	}

	/// <summary>
	/// Used for modes whose feature needs nothing beyond a state and a type.
	/// </summary>
	private class ModeFeature : BlazingFeature
	{
		private readonly BlazingFeatureType featureType;
		public ModeFeature(BlazingFeatureType featureType) { this.featureType = featureType; }
		public override BlazingFeatureType type() { return featureType; }
	}

	private const string SYMBOL_FEATURE = "fe";
	/// <summary>Reel set played during Liberty Wilds free spins.</summary>
	private const int LIBERTY_FREESPIN_SET = 7;
	private const int LIBERTY_FREESPINS = 5;
	/// <summary>
	/// REWIND_CHANCE and NUDGE_CHANCE are percents, met when a singleInRange(0, 99) roll comes out
	/// below them.
	/// </summary>
	private const int REWIND_CHANCE = 25;
	private const int NUDGE_CHANCE = 30;
	private static readonly string[] iceMultipliers = { "2x", "3x", "4x" };

	public FactoryMode mode { get; private set; }
	/// <summary>
	/// Replaced, not cleared, by SetFactoryMode, so feature states never carry from one mode into
	/// another.
	/// </summary>
	public List<BlazingFeature> blazingFeatures { get; private set; }

	protected override void InitMachineData()
	{
		type = MachineType.BlazingFactory;
		InitBlazing();
		freespinSymbolsToTrigger = 99;
		AddSymbol(new BlazingSymbol(0, SYMBOL_FEATURE));
		// Strips come in groups of three, one per reel, in FactoryMode order; the Liberty Wilds
		// free spin group comes last as set 7, the value of LIBERTY_FREESPIN_SET.
		reelsData = new string[][]
		{
			// Regular
			SlotMachineData.Strip("b1 bl b2 bl r7 bl b3 bl b1 bl 2x bl b2 bl b7 bl b1 bl b3 bl b2 bl r7 bl b1 bl b7 bl"),
			SlotMachineData.Strip("b2 bl b1 bl b3 bl r7 bl b1 bl b7 bl 2x bl b2 bl b1 bl b3 bl b7 bl b2 bl r7 bl b1 bl"),
			SlotMachineData.Strip("b3 bl b1 bl b2 bl b7 bl r7 bl b1 bl b2 bl 2x bl b3 bl b1 bl r7 bl b2 bl b7 bl b1 bl"),
			// Ice Diamonds
			SlotMachineData.Strip("b1 bl b2 bl r7 bl fe bl b1 bl 8x bl b2 bl b7 bl b1 bl b3 bl b2 bl r7 bl b1 bl b7 bl"),
			SlotMachineData.Strip("b2 bl b1 bl fe bl r7 bl b1 bl b7 bl 8x bl b2 bl b1 bl b3 bl b7 bl b2 bl r7 bl b1 bl"),
			SlotMachineData.Strip("b3 bl b1 bl b2 bl b7 bl fe bl b1 bl b2 bl 8x bl b3 bl b1 bl r7 bl b2 bl b7 bl b1 bl"),
			// Ben Hur
			SlotMachineData.Strip("b1 bl fe bl r7 bl b3 bl b1 bl 2x bl b2 bl b7 bl fe bl b3 bl b2 bl r7 bl b1 bl b7 bl"),
			SlotMachineData.Strip("b2 bl b1 bl fe bl r7 bl b1 bl b7 bl 2x bl b2 bl fe bl b3 bl b7 bl b2 bl r7 bl b1 bl"),
			SlotMachineData.Strip("b3 bl b1 bl b2 bl fe bl r7 bl b1 bl b2 bl 2x bl b3 bl fe bl r7 bl b2 bl b7 bl b1 bl"),
			// Liberty Wilds
			SlotMachineData.Strip("b1 bl b2 bl r7 bl fe bl b1 bl wi bl b2 bl b7 bl b1 bl b3 bl b2 bl r7 bl b1 bl b7 bl"),
			SlotMachineData.Strip("b2 bl b1 bl b3 bl fe bl b1 bl b7 bl wi bl b2 bl b1 bl b3 bl b7 bl b2 bl r7 bl b1 bl"),
			SlotMachineData.Strip("b3 bl b1 bl b2 bl b7 bl fe bl b1 bl b2 bl wi bl b3 bl b1 bl r7 bl b2 bl b7 bl b1 bl"),
			// Lightning Rewind
			SlotMachineData.Strip("b1 bl b2 bl r7 bl b3 bl b1 bl 4x bl b2 bl b7 bl b1 bl b3 bl b2 bl r7 bl b1 bl b7 bl"),
			SlotMachineData.Strip("b2 bl b1 bl b3 bl r7 bl b1 bl b7 bl 4x bl b2 bl b1 bl b3 bl b7 bl b2 bl r7 bl b1 bl"),
			SlotMachineData.Strip("b3 bl b1 bl b2 bl b7 bl r7 bl b1 bl b2 bl 4x bl b3 bl b1 bl r7 bl b2 bl b7 bl b1 bl"),
			// Wild Royale Gold: the third reel is all multipliers
			SlotMachineData.Strip("b1 bl b2 bl r7 bl b3 bl b1 bl wi bl b2 bl b7 bl b1 bl b3 bl b2 bl r7 bl b1 bl b7 bl"),
			SlotMachineData.Strip("b2 bl b1 bl b3 bl r7 bl b1 bl b7 bl wi bl b2 bl b1 bl b3 bl b7 bl b2 bl r7 bl b1 bl"),
			SlotMachineData.Strip("2x bl 3x bl 2x bl 5x bl 2x bl 3x bl 2x bl 5x bl 3x bl 2x bl"),
			// Wild Super Stars: the third reel is all multipliers
			SlotMachineData.Strip("b1 bl b2 bl r7 bl b3 bl b1 bl r7 bl b2 bl b7 bl b1 bl b3 bl b2 bl r7 bl b1 bl b7 bl"),
			SlotMachineData.Strip("b2 bl b1 bl b3 bl r7 bl b1 bl b7 bl r7 bl b2 bl b1 bl b3 bl b7 bl b2 bl r7 bl b1 bl"),
			SlotMachineData.Strip("2x bl 3x bl 2x bl 4x bl 2x bl 3x bl 5x bl 2x bl 3x bl 8x bl"),
			// Liberty Wilds free spins
			SlotMachineData.Strip("b1 wi b2 bl r7 wi b3 bl b1 wi b2 bl b7 wi b1 bl b3 wi b2 bl r7 wi b1 bl b7 bl"),
			SlotMachineData.Strip("b2 wi b1 bl b3 wi r7 bl b1 wi b7 bl b2 wi b1 bl b3 wi b7 bl b2 wi r7 bl b1 bl"),
			SlotMachineData.Strip("b3 wi b1 bl b2 wi b7 bl r7 wi b1 bl b2 wi b3 bl b1 wi r7 bl b2 wi b7 bl b1 bl"),
		};
		// Wild Super Stars: red sevens anywhere pay as a scatter.
		payoutData.Add(SYMBOL_SCATTER, new int[] { 0, 5, 20, 50, 100, 200, 500, 1000 });
		// Starts in Regular with an empty feature list, so no feature can trigger until
		// SetFactoryMode picks another mode.
		mode = FactoryMode.Regular;
		blazingFeatures = new List<BlazingFeature>();
	}

	public void SetFactoryMode(FactoryMode factoryMode)
	{
		mode = factoryMode;
		blazingFeatures = new List<BlazingFeature>();
		// Regular has no case, so it gets no feature.
		switch (factoryMode)
		{
			case FactoryMode.IceDiamonds: blazingFeatures.Add(new Respin2x3x4xFeature()); break;
			case FactoryMode.BenHur: blazingFeatures.Add(new ModeFeature(BlazingFeatureType.SimpleRespin)); break;
			case FactoryMode.LibertyWilds: blazingFeatures.Add(new ModeFeature(BlazingFeatureType.LibertyFreespins)); break;
			case FactoryMode.LightningRewind: blazingFeatures.Add(new RewindFeature()); break;
			case FactoryMode.WildRoyaleGold: blazingFeatures.Add(new ModeFeature(BlazingFeatureType.ChanceNudge)); break;
			case FactoryMode.WildSuperStars: blazingFeatures.Add(new ModeFeature(BlazingFeatureType.SecondChance)); break;
		}
	}

	/// <summary>
	/// Returns the first feature of type T, or null if the mode has none.
	/// </summary>
	private T Feature<T>() where T : BlazingFeature
	{
		foreach (BlazingFeature feature in blazingFeatures)
		{
			if (feature is T)
			{
				return (T)feature;
			}
		}
		return null;
	}

	private bool HasFeature(BlazingFeatureType featureType)
	{
		return blazingFeatures.Exists(f => f.type() == featureType);
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		// Liberty Wilds free spins use set 7; every other spin uses the mode's own set, e.g. a
		// Lightning Rewind spin plays set 4.
		currentReelData = spinType == SpinType.FREESPIN && mode == FactoryMode.LibertyWilds ? LIBERTY_FREESPIN_SET : (int)mode;
		// On a respin, features triggered by the previous spin move from 1 to 2 and the reel locks
		// set by ActuateResults stay; any other spin resets every feature to idle and unlocks all
		// reels.
		if (spinType == SpinType.RESPIN)
		{
			foreach (BlazingFeature feature in blazingFeatures)
			{
				if (feature.featureState == 1)
				{
					feature.featureState = 2;
				}
			}
			return;
		}
		foreach (BlazingFeature feature in blazingFeatures)
		{
			feature.featureState = 0;
		}
		for (int c = 0; c < numberOfReels; c++)
		{
			reelsLocked[c] = false;
		}
	}

	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		Respin2x3x4xFeature ice = Feature<Respin2x3x4xFeature>();
		// State 2 exists only on the respin the feature gave.
		if (ice != null && ice.featureState == 2)
		{
			// The held feature symbol becomes a multiplier for the respin.
			SetSymbol(ice.featureReel, ice.featureRow, iceMultipliers[RandomSet.singleInRange(0, iceMultipliers.Length - 1)]);
		}
		// Debug results and respins are left as drawn.
		if (HasFeature(BlazingFeatureType.ChanceNudge) && spinType == SpinType.NORMAL && debugResults == null)
		{
			TryNudge();
		}
	}

	// Wild Royale Gold: a losing spin with a blank on the middle row may nudge that reel one step.
	private void TryNudge()
	{
		// Cleared first so the flag describes only this spin.
		nudging = false;
		// Only a spin with no line win can nudge, and then only when the roll is below
		// NUDGE_CHANCE.
		if (LineTotal() > 0 || RandomSet.singleInRange(0, 99) >= NUDGE_CHANCE)
		{
			return;
		}
		// Only the first reel from the left with a blank on row 1 is nudged.
		for (int c = 0; c < numberOfReels; c++)
		{
			if (slotResults[c, 1] != "bl")
			{
				continue;
			}
			bool[] wasLocked = (bool[])reelsLocked.Clone();
			for (int other = 0; other < numberOfReels; other++)
			{
				// Locks every reel except c for the redraw; the old locks are copied back after
				// it.
				reelsLocked[other] = other != c;
			}
			// Steps the reel one stop either way.
			reelNudgeSteps[c] = RandomSet.singleInRange(0, 1) == 0 ? -1 : 1;
			// Calls the base draw, not this override, so the redraw applies no ice multiplier and
			// cannot nudge again.
			base.SetSlotResults();
			// Reset so later draws are not nudged.
			reelNudgeSteps[c] = 0;
			Array.Copy(wasLocked, reelsLocked, numberOfReels);
			nudging = true;
			return;
		}
	}

	private decimal LineTotal()
	{
		decimal total = 0;
		// Passed only because GetLineValue takes such an array; its contents are not read here.
		int[] unused = new int[numberOfReels];
		for (int l = 0; l < numberOfLines; l++)
		{
			total += GetLineValue(lineStrings[l], unused);
		}
		return total;
	}

	// Wild Super Stars: red sevens anywhere pay as a scatter.
	protected override void TallyScatter()
	{
		// Reset first so modes other than Wild Super Stars pay no scatter.
		scatterCreditValue = 0;
		if (mode != FactoryMode.WildSuperStars)
		{
			return;
		}
		int sevens = 0;
		for (int c = 0; c < numberOfReels; c++)
		{
			for (int r = 0; r < numberOfRows; r++)
			{
				if (slotResults[c, r] == "r7")
				{
					sevens++;
				}
			}
		}
		if (sevens < 2)
		{
			return;
		}
		// Index is min(sevens, table length + 1) - 2, capped at the last of the 8 entries: 2
		// sevens read index 0, which pays 0; 4 read index 2, paying 20 times spinBetLevel; 9 or
		// more read index 7, paying 1000 times.
		scatterCreditValue = payoutData[SYMBOL_SCATTER][Math.Min(sevens, payoutData[SYMBOL_SCATTER].Length + 1) - 2] * spinBetLevel;
		for (int c = 0; c < numberOfReels; c++)
		{
			for (int r = 0; r < numberOfRows; r++)
			{
				if (slotResults[c, r] == "r7")
				{
					// Each seven is marked in both the winning and scatter-winning grids.
					slotWinningSymbols[c, r] = scatterWinningSymbols[c, r] = true;
				}
			}
		}
	}

	// Liberty Wilds: three feature symbols start free spins with extra wilds.
	protected override void TallyFreespinFeature()
	{
		freespinHitCreditValue = freespinsGained = 0;
		freespinFeatureTriggered = false;
		// Only Liberty Wilds, never during its own free spins, and only with three feature symbols
		// anywhere on the grid; each Liberty Wilds strip holds one fe, so that takes one from each
		// of the three strips.
		if (mode != FactoryMode.LibertyWilds || spinType == SpinType.FREESPIN || CountFeatureSymbols() < 3)
		{
			return;
		}
		freespinFeatureTriggered = true;
		freespinsGained = LIBERTY_FREESPINS;
		anyFeatureHit = true;
	}

	private int CountFeatureSymbols()
	{
		int count = 0;
		for (int c = 0; c < numberOfReels; c++)
		{
			for (int r = 0; r < numberOfRows; r++)
			{
				if (slotResults[c, r] == SYMBOL_FEATURE)
				{
					count++;
				}
			}
		}
		return count;
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (spinType != SpinType.NORMAL)
		{
			// After a respin every reel is unlocked, and no feature arms from it.
			if (spinType == SpinType.RESPIN)
			{
				for (int c = 0; c < numberOfReels; c++)
				{
					reelsLocked[c] = false;
				}
			}
			return;
		}
		// Read once so every feature below tests the same payout.
		decimal win = CalcPayout();
		foreach (BlazingFeature feature in blazingFeatures)
		{
			switch (feature.type())
			{
				case BlazingFeatureType.Respin2x3x4x:
					Respin2x3x4xFeature ice = (Respin2x3x4xFeature)feature;
					// The outer test stops at the first feature symbol found; the break only
					// leaves the row loop. With fe on reels 0 and 2, only reel 0 is held.
					for (int c = 0; c < numberOfReels && ice.featureState == 0; c++)
					{
						for (int r = 0; r < numberOfRows; r++)
						{
							if (slotResults[c, r] == SYMBOL_FEATURE)
							{
								ice.featureReel = c;
								ice.featureRow = r;
								ice.featureState = 1;
								// Holds the reel and queues one respin at the spin's bet;
								// PrepMachine then moves the feature to state 2.
								reelsLocked[c] = true;
								InsertToken(SpinType.RESPIN, spinBetLevel, 1);
								break;
							}
						}
					}
					break;
				case BlazingFeatureType.Rewind:
					// Only a paying spin can rewind, when the roll is below REWIND_CHANCE.
					if (win > 0 && RandomSet.singleInRange(0, 99) < REWIND_CHANCE)
					{
						feature.featureState = 1;
						InsertToken(SpinType.RESPIN, spinBetLevel, 1);
					}
					break;
				case BlazingFeatureType.SimpleRespin:
					// Two feature symbols on the middle line give a free respin after the payout.
					int onLine = 0;
					for (int c = 0; c < numberOfReels; c++)
					{
						if (slotResults[c, lineStrings[0][c]] == SYMBOL_FEATURE)
						{
							onLine++;
						}
					}
					if (onLine >= 2)
					{
						feature.featureState = 1;
						InsertToken(SpinType.RESPIN, spinBetLevel, 1);
					}
					break;
				case BlazingFeatureType.SecondChance:
					// A win without a multiplier respins the multiplier reel, the others held.
					if (win > 0 && !HasMultiplierOnWinningLine())
					{
						feature.featureState = 1;
						// Locks every reel but the last, so the respin can change only the last
						// reel, whose Wild Super Stars strip holds only multipliers and blanks.
						for (int c = 0; c < numberOfReels - 1; c++)
						{
							reelsLocked[c] = true;
						}
						InsertToken(SpinType.RESPIN, spinBetLevel, 1);
					}
					break;
			}
		}
	}

	private bool HasMultiplierOnWinningLine()
	{
		for (int c = 0; c < numberOfReels; c++)
		{
			for (int r = 0; r < numberOfRows; r++)
			{
				// Checks every cell marked winning for a symbol whose multiplier is above 1.
				if (slotWinningSymbols[c, r] && SymbolAt(c, r).multiplier > 1)
				{
					return true;
				}
			}
		}
		return false;
	}
}
