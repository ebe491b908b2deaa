/*
 * Forwards a click to BetControls as bet-up or bet-down, depending on the plusOrMinus value set in
 * the inspector.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class BetPlusMinusButton : MonoBehaviour
{
	[EnumLabel ("- / +")]
	public PlusOrMinus plusOrMinus;

	void OnClick ()
	{
		if(plusOrMinus == PlusOrMinus.Plus)
		{
			BetControls.Instance.BetPlusButton();
		} else {
			BetControls.Instance.BetMinusButton();
		}
	}

	public enum PlusOrMinus {
		[EnumLabel ("+")]
		Plus,
		[EnumLabel ("-")]
		Minus
	}
}
