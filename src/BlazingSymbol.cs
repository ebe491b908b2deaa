using System.Collections.Generic;

// represents a individual symbols for a blazing 7's game
public class BlazingSymbol
{
	public int bit;                         // identifying bit
	public string symbol;                   // sprite name for this symbol
	public decimal multiplier;              // end result multiplier
	public BlazingFeatureType trigger;      // symbol trigger special features on the slot
	public BlazingSymbol(int b, string s = "10", decimal m = 1, BlazingFeatureType t = BlazingFeatureType.NONE)
	{
		bit = b;
		symbol = s;
		multiplier = m;
		trigger = t;
	}
}

// represents a payout scenario for a blazing 7's game
public class BlazingPayout
{
	public decimal value;               // payout value on a match
	public bool useMultiplier;          // whether to use the match multipliers detected
	public BlazingFeatureType trigger;    // special feature triggered when hit
	public int timesHit;
	public decimal totalPay;
	public int multTimesHit;
	public List<int> pattern=new List<int>();       // bit OR values to check on 1..4 reels 
	public string description=string.Empty;    // display text when hit

	// construct the infor for a payout line segment, ignoring the 4th value
	public BlazingPayout(int p1, int p2, int p3, decimal v, string d, bool m=true, BlazingFeatureType t=BlazingFeatureType.NONE)
	{
		value = v;
		description = d;
		useMultiplier=m;
		trigger = t;
		pattern.Add(p1);
		pattern.Add(p2);
		pattern.Add(p3);
	}

	// construct the infor for a payout line segment, using the 4th reel
	public BlazingPayout(int p1, int p2, int p3, int p4, decimal v, string d, bool m = true, BlazingFeatureType t = BlazingFeatureType.NONE)
	{
		value = v;
		description = d;
		useMultiplier=m;
		trigger = t;
		pattern.Add(p1);
		pattern.Add(p2);
		pattern.Add(p3);
		pattern.Add(p4);
	}

	// test the 1..4 symbols for this payout line
	public bool matches(List<BlazingSymbol> bsList)
	{
		for (int i = 0; i < pattern.Count && i < bsList.Count; i++)
			if ((bsList [i].bit & pattern [i]) == 0)
				return false;
		return true;
	}

	// get the payout for this payout line
	public decimal payout(List<BlazingSymbol> bsList)
	{
		decimal p=value;
		if (useMultiplier)
			foreach(BlazingSymbol bs in bsList)
				p *= bs.multiplier;	
		return p;
	}	
}

public class BlazingReel
{
	public int totalCount=0;
	private List<BlazingSymbol> symbols=new List<BlazingSymbol>();
	private List<int> counts=new List<int>();
	private string[] finalReel=null;
	public List<BlazingSymbol> reel=new List<BlazingSymbol>();

	public void add(BlazingSymbol s, int c)
	{
		symbols.Add(s);
		counts.Add(c);
		totalCount+=c;
	}

	public void inc(BlazingSymbol s)
	{
		if (!symbols.Contains(s))
			add(s, 1);
		else
		{
			counts[symbols.IndexOf(s)]++;
			totalCount++;
		}
	}

	public void dec(BlazingSymbol s)
	{
		if (symbols.Contains(s) && counts[symbols.IndexOf(s)] > 0)
		{
			counts[symbols.IndexOf(s)]--;
			totalCount--;
		}
	}

	public void finalize(string[] strip)
	{
		finalReel=strip;
	}

	public string[] generate()
	{
		if (finalReel != null) return finalReel;
		reel.Clear ();
		// assemble all the symbols 
		for (int i = 0; i < symbols.Count; i++)
			for (int j = 0; j < counts[i]; j++)
				reel.Add (symbols [i]);
		// scramble the pool
		for (int i = reel.Count-1; i >= 0; i--)
		{
			int n=RandomSet.singleInRange(0, i);
			BlazingSymbol bv = reel[i];
			reel[i] = reel[n];
			reel[n] = bv;
		}
		// ensure adjacent symbols are not duplicated
		for (int i = 0; i < reel.Count; i++)
		{
			int j = (i + 1) % reel.Count;
			if (reel [i] == reel [j])
			{
				for (int k = j + 1; k < reel.Count; k++)
					if (reel [k] != reel [j])
					{
						BlazingSymbol bv = reel [k];
						reel [k] = reel [j];
						reel [j] = bv;
						break;
					}
			}
		}
		// convert the reel into array of symbol name strings
		string[] strings=new string[reel.Count];
		for (int i = 0; i < reel.Count; i++)
			strings [i] = reel [i].symbol;
		return strings;
	}

	public int count(BlazingSymbol symbol)
	{
		int i=symbols.IndexOf(symbol);
		if (i >= 0)
			return counts[i];
		return 0; // not found 
	}



}
