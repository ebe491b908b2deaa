/*
 * Holds a machine's display name, its internal name and its ordered list of win thresholds. The
 * item is built either from a parsed list or from a JSON string of the form that Encode produces.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class BigWinCollectionDataItem 
{
	public string prettyName;
	public string machineName;
	public List<decimal> levelThresholds = new List<decimal>();

	public BigWinCollectionDataItem(string prettyName, string machineName,List<object> thresholds)
	{
		this.prettyName = prettyName;
		this.machineName = machineName;

		for (int i = 0; i < thresholds.Count; i++)
		{
			// Each entry goes through ToString and then decimal.Parse with NumberStyles.Any.
			// Numbers that arrive as long, double or string all end up as decimal, and an entry
			// that cannot be parsed throws FormatException.
			levelThresholds.Add(decimal.Parse(thresholds[i].ToString(), NumberStyles.Any));
		}
	}
	public BigWinCollectionDataItem(string prettyName, string machineName, string encodedData)
	{
		this.prettyName = prettyName;
		this.machineName = machineName;
		Decode(encodedData);
	}

	public string Encode()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("levelThresholds",levelThresholds);
		return MiniJSON.Json.Serialize(dict);
	}

	public void Decode(string encodedString)
	{
		Dictionary<string,object>dict = MiniJSON.Json.Deserialize (encodedString) as Dictionary<string,object>;
		List<object> levels = dict["levelThresholds"] as List<object>;

		foreach(object money in levels) 
		{
			levelThresholds.Add(decimal.Parse(money.ToString(), NumberStyles.Any));
		}
	}
}
