/*
 * On each server sync, attaches the collect handler to the button and shows a gift popup when
 * today's local date matches the stored day and the player's SeasonGift is at most 1. Collecting
 * sets SeasonGift to 2, saves, flushes to the server and shows the gift panel, but only until a
 * level-loading notification arrives.
 */
using UnityEngine;

public class SpecialValentinesDayManager : MonoBehaviour {
	
	public GameObject valentinesDayPopup;
	public UIButton collectButton;
	public UIPanel giftPanel;
	
	private bool levelIsLoading = false;
	
	private System.DateTime valentinesDay = new System.DateTime(2014, 2, 14, 06, 00, 0, System.DateTimeKind.Local);
	
	private void Awake(){

		NotificationCenter.DefaultCenter.AddObserver(this, "OnServerSync");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
	}

	private void OnServerSync(){

		//HACK
		//Make sure we put the event listener on the button. It seems to work randomly
		if(collectButton != null)
		{
			UIEventListener.Get(collectButton.gameObject).onClick += onCollectClicked;
		}					
		
		// Only year, month and day are compared, so the time part of valentinesDay has no effect.
		if((valentinesDay.Year == System.DateTime.Now.Year) && (valentinesDay.Day == System.DateTime.Now.Day) && (valentinesDay.Month == System.DateTime.Now.Month) && (App.Player.Properties.SeasonGift <= 1)){
		
			OtherWindowsManager.Instance.ShowWindow(valentinesDayPopup);
		}		
	}
	
	private void onCollectClicked(GameObject sender)
	{
		if(!levelIsLoading)
		{
			App.Player.Properties.SeasonGift = 2;
			App.Player.SaveState();
			DefaultHandler<ServerHandler>.Instance.RequestDataFlush(false);
			
			NGUITools.SetActive(giftPanel.gameObject, true);				
		}
	}

	private void OnLevelLoadingSoon()
	{
		levelIsLoading = true;
	}	
}
