/*
 * Turns on shrink-to-fit for labels whose integer value has more than digitsToShrink digits and
 * limits their width to maxWidth. Shorter values get unlimited width and a fixed scale taken from
 * labelSize. The check runs at Start and again whenever checkLabelDigits is called.
 */
using UnityEngine;
using System;

public class LimitIntLabelTextSize : MonoBehaviour {

    public UILabel label;
    public Vector2 labelSize = new Vector2(33.1f, 33.1f);
    public int maxWidth = 60;
    public int digitsToShrink = 3;

	// Use this for initialization
	void Start () {
        checkLabelDigits();
	}
	
    public void checkLabelDigits()
    {
        // Only the digits are kept, so "1,234" reads as 1234. A label with no digits gives an
        // empty string, which counts as zero.
        string digitText = intString(label.text);
        decimal labelValue = digitText.Length == 0 ? 0m : System.Convert.ToDecimal(digitText);
        decimal counter = labelValue;
        int digits = 0;
        // Counts digits by repeated division by ten: 1234 becomes 123, 12, 1, 0, giving 4. Leading
        // zeros are dropped, so "0012" gives 2, and zero gives 0.
        while (counter > 0)
        {
            digits++;
            counter = decimal.Truncate(counter / 10);
        }
        if (digits > digitsToShrink)
        {
            this.label.lineWidth = maxWidth;
            this.label.shrinkToFit = true;
        }
        else
        {
            this.label.shrinkToFit = false;
            this.label.lineWidth = 0;
            this.label.gameObject.transform.localScale = new Vector3(labelSize.x, labelSize.y, 1);
        }

    }

    string intString(string text)
    {
        string ins = string.Empty;
        for (int i = 0; i < text.Length; ++i)
        {
            if (Char.IsDigit(text[i]))
            {
                ins += text[i];
            }
        }
        return ins;
    }
}
