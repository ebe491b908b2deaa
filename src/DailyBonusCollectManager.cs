/*
 * Switches between two mutually exclusive UI states: the bonus-collect button and the
 * earn-more/buy-more panel. Showing one hides the other, and unassigned objects are skipped, but
 * both flags are still set to match the chosen state.
 */
using UnityEngine;

public class DailyBonusCollectManager : MonoSingleton<DailyBonusCollectManager>
{
	
	public GameObject EarnMoreBuyMore;
	public GameObject BonusCollectButton;
	
	[HideInInspector]
	public bool isShowingBonusCollect = false;
	[HideInInspector]
	public bool isShowingEarnMore = false;
	
	public void ShowBonusCollect()
	{
		if(EarnMoreBuyMore)
		{
			NGUITools.SetActive(EarnMoreBuyMore, false);
		}
		
		if(BonusCollectButton)
		{
			NGUITools.SetActive(BonusCollectButton, true);
		}
		
		isShowingBonusCollect = true;
		isShowingEarnMore = false;
	}
	
	public void ShowEarnMoreBuyMore()
	{
		if(EarnMoreBuyMore)
		{
			NGUITools.SetActive(EarnMoreBuyMore, true);
		}
		
		if(BonusCollectButton)
		{
			NGUITools.SetActive(BonusCollectButton, false);
		}
		
		isShowingBonusCollect = false;
		isShowingEarnMore = true;
	}
}
