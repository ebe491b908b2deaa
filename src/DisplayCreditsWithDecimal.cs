/*
 * Reformats a label's integer text with digit grouping, using either a shared format string from
 * Game or the fixed pattern "#,##0", and looks up the label on the same object when none is
 * assigned.
 */
using Renrebex.Util;
using System;
using UnityEngine;

public class DisplayCreditsWithDecimal : MonoBehaviour
{
	public UILabel label;

	public bool useDecimal = true;

	// Use this for initialization
	public void Start()
	{
		if (!label)
		{
			label = gameObject.GetComponent(typeof(UILabel)) as UILabel;
		}
	}

	public void DisplayCreditsDecimal()
	{
		if (!label)
		{
			label = gameObject.GetComponent(typeof(UILabel)) as UILabel;
		}

		int temp = 0;

		// TryParse with default styles rejects group separators, so text already grouped, such as
		// "1,234", takes the else branch instead of being regrouped.
		if (Int32.TryParse(label.text, out temp))
		{
			if (useDecimal)
			{
				label.text = temp.ToString(Game.numberFormatInt);
			}
			else
			{
				label.text = temp.ToString("#,##0");
			}
		}
		else
		{
			label.text = "123456.0";
		}
	}
}
