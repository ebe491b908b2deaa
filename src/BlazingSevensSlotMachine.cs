// Blazing Sevens: a classic three-reel slot on five lines with bars, sevens and blanks. Lines pay by BlazingPayout patterns (any bar, any seven, mixed...), and each multiplier wild on a line multiplies it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scores a three-by-three slot whose line pays come from bit patterns instead of the engine's pay
/// table. InitBlazing fills the symbol map and the ordered payout list. GetLineValue turns a line's
/// three cells into BlazingSymbols through SymbolAt, pays the first payout that matches, and marks
/// its cells and line as winning.
/// </summary>
public class BlazingSevensSlotMachine : SlotMachine
{
	/// <summary>
	/// One bit per symbol so patterns can combine them: ANY_BAR is 7, ANY_SEVEN is 24 and ANY is
	/// 31, which holds every bar and seven bit but not BLANK's 32.
	/// </summary>
	protected const int BAR1 = 1, BAR2 = 2, BAR3 = 4, RED7 = 8, BLUE7 = 16, BLANK = 32;
	protected const int ANY_BAR = BAR1 | BAR2 | BAR3, ANY_SEVEN = RED7 | BLUE7, ANY = ANY_BAR | ANY_SEVEN;

	/// <summary>Each symbol's bits and multiplier, by symbol name.</summary>
	protected Dictionary<string, BlazingSymbol> blazingSymbols = new Dictionary<string, BlazingSymbol>();
	/// <summary>Line pays, best first; a line pays the first that matches.</summary>
	protected List<BlazingPayout> blazingPayouts = new List<BlazingPayout>();

	protected override void InitMachineData()
	{
		type = MachineType.BlazingSevens;
		InitBlazing();
		// Every other stop is a blank, and 2x is the only multiplier symbol on the strips.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("b1 bl b2 bl r7 bl b3 bl b1 bl 2x bl b2 bl b7 bl b1 bl b3 bl b2 bl r7 bl b1 bl b7 bl"),
			SlotMachineData.Strip("b2 bl b1 bl b3 bl r7 bl b1 bl b7 bl 2x bl b2 bl b1 bl b3 bl b7 bl b2 bl r7 bl b1 bl"),
			SlotMachineData.Strip("b3 bl b1 bl b2 bl b7 bl r7 bl b1 bl b2 bl 2x bl b3 bl b1 bl r7 bl b2 bl b7 bl b1 bl"),
		};
	}

	/// <summary>The layout, symbols and pays the Blazing games share.</summary>
	protected void InitBlazing()
	{
		numberOfReels = 3;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.2600m;
		// Ninety-nine is more than the grid's nine cells hold, so these counts are never reached.
		freespinSymbolsToTrigger = 99;
		minigameSymbolsToTrigger = 99;
		bigWinFactor = 10;
		lineStrings = new int[][] { new int[] { 1, 1, 1 }, new int[] { 0, 0, 0 }, new int[] { 2, 2, 2 }, new int[] { 0, 1, 2 }, new int[] { 2, 1, 0 } };

		AddSymbol(new BlazingSymbol(BAR1, "b1"));
		AddSymbol(new BlazingSymbol(BAR2, "b2"));
		AddSymbol(new BlazingSymbol(BAR3, "b3"));
		AddSymbol(new BlazingSymbol(RED7, "r7"));
		AddSymbol(new BlazingSymbol(BLUE7, "b7"));
		AddSymbol(new BlazingSymbol(BLANK, "bl"));
		AddSymbol(new BlazingSymbol(ANY, SYMBOL_WILD, 1));
		AddSymbol(new BlazingSymbol(ANY, "2x", 2));
		AddSymbol(new BlazingSymbol(ANY, "3x", 3));
		AddSymbol(new BlazingSymbol(ANY, "4x", 4));
		AddSymbol(new BlazingSymbol(ANY, "5x", 5));
		AddSymbol(new BlazingSymbol(ANY, "8x", 8));

		// Order matters: three red sevens also fit the any-seven entry below, but the first match
		// wins, so they pay 200, not 25.
		blazingPayouts.Add(new BlazingPayout(RED7, RED7, RED7, 200, "3 red sevens"));
		blazingPayouts.Add(new BlazingPayout(BLUE7, BLUE7, BLUE7, 100, "3 blue sevens"));
		blazingPayouts.Add(new BlazingPayout(BAR3, BAR3, BAR3, 40, "3 triple bars"));
		blazingPayouts.Add(new BlazingPayout(ANY_SEVEN, ANY_SEVEN, ANY_SEVEN, 25, "any 3 sevens"));
		blazingPayouts.Add(new BlazingPayout(BAR2, BAR2, BAR2, 20, "3 double bars"));
		blazingPayouts.Add(new BlazingPayout(BAR1, BAR1, BAR1, 10, "3 single bars"));
		blazingPayouts.Add(new BlazingPayout(ANY_BAR, ANY_BAR, ANY_BAR, 5, "any 3 bars"));
		blazingPayouts.Add(new BlazingPayout(BLANK, BLANK, BLANK, 1, "3 blanks", false));

		payoutData.Add(SYMBOL_WILD, new int[] { 0, 0 });
		freespinSymbolInfo = string.Empty;
		minigameSymbolInfo = string.Empty;
	}

	protected void AddSymbol(BlazingSymbol symbol)
	{
		blazingSymbols[symbol.symbol] = symbol;
	}

	protected BlazingSymbol SymbolAt(int reel, int row)
	{
		BlazingSymbol symbol;
		// An unregistered name gets bit 0, which shares no bit with any pattern constant.
		return blazingSymbols.TryGetValue(slotResults[reel, row], out symbol) ? symbol : new BlazingSymbol(0, slotResults[reel, row], 1);
	}

	// Bars and sevens count as line symbols, so the engine's line steering can place them.
	protected override void InitSymbols()
	{
		base.InitSymbols();
		foreach (string name in new[] { "b1", "b2", "b3", "r7", "b7" })
		{
			// Adds only registered names, and each name only once.
			if (allSymbols.Contains(name) && !lineSymbols.Contains(name))
			{
				lineSymbols.Add(name);
			}
		}
	}

	public override bool IsWild(string symbol)
	{
		BlazingSymbol s;
		// The wild and the 2x to 8x symbols all carry ANY, so all of them count as wild.
		return blazingSymbols.TryGetValue(symbol, out s) && s.bit == ANY;
	}

	protected override decimal GetLineValue(int[] line, int[] winningSymbols)
	{
		List<BlazingSymbol> onLine = new List<BlazingSymbol>();
		for (int c = 0; c < numberOfReels; c++)
		{
			// -1 marks a reel with no winning row until a payout matches.
			winningSymbols[c] = -1;
			onLine.Add(SymbolAt(c, line[c]));
		}
		foreach (BlazingPayout payout in blazingPayouts)
		{
			if (payout.pattern.Count > numberOfReels || !payout.matches(onLine))
			{
				continue;
			}
			for (int c = 0; c < numberOfReels; c++)
			{
				slotWinningSymbols[c, line[c]] = true;
				winningSymbols[c] = line[c];
			}
			for (int j = 0; j < lineStrings.Length; j++)
			{
				// This compares array references, so the index is found only when line is the very
				// array held in lineStrings.
				if (lineStrings[j] == line)
				{
					fullWinningLines.Add(j);
				}
			}
			// If the payout returns 200 and spinBetLevel is 3, the line is worth 600.
			return payout.payout(onLine) * spinBetLevel;
		}
		return 0;
	}
}
