/*
 * Holds two serializable tables that turn a numeric symbol id into a sprite name. Each field's
 * default can be overridden, and the two tables number the same symbols in different orders.
 */
using System;
using UnityEngine;

[Serializable]
public class ReelSetOneDef // base game
{
	public string HighValue4 = "p4";
	public string HighValue3 = "p3";
	public string HighValue2 = "p2";
	public string HighValue1 = "p1";
	public string LowValue4 = "ace";
	public string LowValue3 = "king";
	public string LowValue2 = "queen";
	public string LowValue1 = "jack";
	public string Wild = "wild";
	public string Scatter = "scatter";			// Free spins
	public string Bonus = "bonus";				// pick bonus
	public string PowerUp = "power";			// Fake big win
	public string[] Minigame = new string[]{"gates"};		// Regular mini-games
	
	/// <summary>
	/// Ids 1 to 4 are low values and 5 to 8 high values, so 5 gives "p1" with the defaults. Id 12
	/// and any unlisted id return "none", and only the first Minigame entry is ever returned.
	/// </summary>
	public string GetSpriteName(int num)
	{
		switch (num)
		{
			case 1: return LowValue1;
			case 2: return LowValue2;
			case 3: return LowValue3;
			case 4: return LowValue4;
			case 5: return HighValue1;
			case 6: return HighValue2;
			case 7: return HighValue3;
			case 8: return HighValue4;
			case 9: return Bonus;
			case 10: return Wild;
			case 11: return Scatter;
			case 13: return Minigame[0];
			case 14: return PowerUp;
			default: return "none";
		}
	}
}

[Serializable]
public class ReelSetStackedDef // base game
{
	public string HighValue4 = "p4";
	public string HighValue3 = "p3";
	public string HighValue2 = "p2";
	public string HighValue1 = "p1";
	public string LowValue6 = "ace";
	public string LowValue5 = "king";
	public string LowValue4 = "queen";
	public string LowValue3 = "jack";
	public string LowValue2 = "ten";
	public string LowValue1 = "nine";
	public string Wild = "wild";
	public string Scatter = "scatter";			// Free spins
	public string Bonus = "bonus";				// pick bonus
	public string PowerUp = "power";			// Fake big win
	public string[] Minigame = new string[]{"gates"};		// Regular mini-games
	
	/// <summary>
	/// Here 1 is Wild and ids 2 to 7 run up from LowValue1, so 5 gives "queen". Id 12 is the
	/// minigame, and 0 or any id above 14 returns "none".
	/// </summary>
	public string GetSpriteName(int num)
	{
		switch (num)
		{
			case 1: return Wild;
			case 2: return LowValue1;
			case 3: return LowValue2;
			case 4: return LowValue3;
			case 5: return LowValue4;
			case 6: return LowValue5;
			case 7: return LowValue6;
			case 8: return HighValue1;
			case 9: return HighValue2;
			case 10: return HighValue3;
			case 11: return HighValue4;
			case 12: return Minigame[0];
			case 13: return Bonus;
			case 14: return PowerUp;
			default: return "none";
		}
	}
}
