/*
 * Maps numeric symbol ids for two reel sets to sprite names. Each class holds one public string
 * field per symbol with a default name, and GetSpriteName picks a field by id, so changing a
 * field's value changes the sprite for that id without touching the lookup.
 */
using UnityEngine;
using System;

[Serializable]
public class ReelSetBlazingSevensDef{
	
	//map the 7 symbol types to a sprite names
	public string Value6 = "b7";
	public string Value5 = "r7";
	public string Value4 = "3b";
	public string Value3 = "2b";
	public string Value2 = "1b";
	public string Value1 = "bl";
	public string Double = "dj";
	
	/// <summary>
	/// Ids 1 to 6 select Value1 to Value6 and 7 selects Double; any other id, including 0 or a
	/// negative one, yields "none".
	/// </summary>
	public string GetSpriteName(int num){
		
		if(num == 1)
			return Value1;
		else if(num == 2)
			return Value2;
		else if(num == 3)
			return Value3;
		else if(num == 4)
			return Value4;
		else if(num == 5)
			return Value5;
		else if(num == 6)
			return Value6;
		else if(num == 7)
			return Double;
		
		return "none";
	}
}

[Serializable]
public class ReelSetFiveStarDef{
	
	//map the 13 symbol types to a sprite names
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
	public string Bonus = "bonus";
	public string PowerUp = "power";
	
	/// <summary>
	/// Ids 1 to 6 map to LowValue1 to LowValue6, 7 to 10 to HighValue1 to HighValue4, then 11 Wild,
	/// 12 Bonus and 13 PowerUp; anything else yields "none".
	/// </summary>
	public string GetSpriteName(int num){
		
		if(num == 1)
			return LowValue1;
		else if(num == 2)
			return LowValue2;
		else if(num == 3)
			return LowValue3;
		else if(num == 4)
			return LowValue4;
		else if(num == 5)
			return LowValue5;
		else if(num == 6)
			return LowValue6;
		else if(num == 7)
			return HighValue1;
		else if(num == 8)
			return HighValue2;
		else if(num == 9)
			return HighValue3;
		else if(num == 10)
			return HighValue4;
		else if(num == 11)
			return Wild;
		else if(num == 12)
			return Bonus;
		else if(num == 13)
			return PowerUp;
		
		return "none";
	}

}
