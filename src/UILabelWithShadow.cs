/*
 * Mirrors one string onto a label and its shadow label, writing both only when the value changes.
 */
using UnityEngine;

public class UILabelWithShadow : MonoBehaviour
{
	[SerializeField] private UILabel label;

	[SerializeField] private UILabel labelShadow;

	private string mText = string.Empty;
	public string text
	{
		get
		{
			return mText;
		}
		set
		{
			if (mText != value)
			{
				mText = value;

				label.text = text;
				labelShadow.text = text;
			}
		}
	}
}
