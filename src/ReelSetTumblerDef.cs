/*
 * Serializable set of symbol sprite names, editable per instance, plus a lookup that maps numeric
 * symbol ids to those names.
 */
using System;

[Serializable]
public class ReelSetTumblerDef
{
	public string HighValue6 = "p6";
	public string HighValue5 = "p5";
	public string HighValue4 = "p4";
	public string HighValue3 = "p3";
	public string HighValue2 = "p2";
	public string HighValue1 = "p1";
	public string LowValue2 = "ace";
	public string LowValue1 = "king";
	public string Wild = "wild";
	public string Scatter = "scatter";
	public string Bonus = "bonus";
	public string PowerUp = "power";
	public string[] Minigame = new string[] {"gates"};

	public string GetSpriteName(int num)
	{
		// Ids 1 and 2 give the low values, and ids 3 to 8 give HighValue1 to HighValue6 in order,
		// so 5 gives HighValue3.
		switch(num)
		{
		case 1: return this.LowValue1;
		case 2: return this.LowValue2;
		case 3: return this.HighValue1;
		case 4: return this.HighValue2;
		case 5: return this.HighValue3;
		case 6: return this.HighValue4;
		case 7: return this.HighValue5;
		case 8: return this.HighValue6;
		case 9: return this.Bonus;
		case 10: return this.Wild;
		case 11: return this.Scatter;
		// Only the first Minigame name is ever returned.
		case 13: return this.Minigame[0];
		case 14: return this.PowerUp;
		// Id 12, zero and any other unlisted id give "none".
		default: return "none";
		}
	}
}
