// Ordinal numbers in English (1st, 2nd, 3rd, 4th, 11th, 22nd), and a label component that shows one.
using UnityEngine;

public class Ordinal : MonoBehaviour
{
	public UILabel ordinalLabel;

	// The suffix of a number: "st", "nd", "rd" or "th".
	public static string AddOrdinal(int number)
	{
		int lastTwo = System.Math.Abs(number) % 100;
		if (lastTwo >= 11 && lastTwo <= 13)
		{
			return "th";
		}
		switch (System.Math.Abs(number) % 10)
		{
			case 1: return "st";
			case 2: return "nd";
			case 3: return "rd";
			default: return "th";
		}
	}

	public static string GetOrdinalFormat(int number)
	{
		return number + AddOrdinal(number);
	}

	// Shows the number as an ordinal; a place of 0 or below (no place) shows nothing.
	public void SetOrdinalString(int number)
	{
		if (ordinalLabel == null)
		{
			ordinalLabel = GetComponent<UILabel>();
		}
		if (ordinalLabel != null)
		{
			ordinalLabel.text = number > 0 ? GetOrdinalFormat(number) : string.Empty;
		}
	}
}
