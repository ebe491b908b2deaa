/*
 * Forwards a click to the NextPrevTip, which is looked up among the parents when unassigned.
 * LeftRight 0 steps back, any positive value steps forward, and a negative value does nothing.
 */
using UnityEngine;

public class NextPrevButton : MonoBehaviour 
{
	[SerializeField] private NextPrevTip nextPrevTip;
	[Header ("0: Left | 1: Right")]
	public int LeftRight;
	
	void Start ()
	{
		if(nextPrevTip == null)
		{
			nextPrevTip = GetComponentInParent<NextPrevTip>();
		}
	}
	
	void OnClick()
	{
		if(LeftRight==0)
		{
			nextPrevTip.GoToPrevTip();
		}
		
		if(LeftRight>0)
		{
			nextPrevTip.GoToNextTip();
		}
	}
}
