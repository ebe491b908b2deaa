/*
 * Shows as many check marks as the given count and plays color tweens forward or in reverse to
 * match, with three color tweens per check.
 */
using UnityEngine;

public class CatapultMarkGroup : MonoBehaviour 
{
	[SerializeField]
	private TweenColor[] tweenColors = new TweenColor[0];

	[SerializeField]
	private TweenScale[] checkMarks = new TweenScale[0];

	public void SetState(int numChecks)
	{
		SetChecks(numChecks);
		SetColors(numChecks);
	}

	private void SetChecks(int state)
	{
		for (int i = 0; i < checkMarks.Length; ++i)
		{
			// A hidden mark has its scale tween reset and enabled before it can be activated, so
			// the tween plays again when the mark appears.
			if (!checkMarks[i].gameObject.activeSelf)
			{
				checkMarks[i].Reset();
				checkMarks[i].enabled = true;
			}

			NGUITools.SetActive(checkMarks[i].gameObject, i < state);
		}
	}

	private void SetColors(int state)
	{

		for (int i = 0; i < tweenColors.Length; ++i) 
		{
			// With state 2, tweens 0 to 5 play forward and every later tween plays in reverse.
			tweenColors[i].Play(i < state*3);
		}
	}
}
