/*
 * Button tagged with a mode number. Clicking it, or setting it up as selected, switches its
 * background to the pressed sprite and posts "EventButtonTrigger" with the mode under
 * "modeButton". Returning to the default sprite happens only through IsSelected(false).
 */
using UnityEngine;
using System.Collections;

public class EventsModeButton : MonoBehaviour
{
	[SerializeField]
	UISprite eventModeBtnBG;
	
	int eventsMode;
	
	string defaultBtn = "BrownButton";
	string pressedBtn = "PurpleButton";
	
	string functCall = "EventButtonTrigger";
	
	public void SetupButton(int mode, bool selected = false)
	{
		eventsMode = mode;
		
		if(selected)
		{
			OnClick();
		}
	}
	
	public void IsSelected(bool val)
	{
		eventModeBtnBG.spriteName = val ? pressedBtn : defaultBtn;
	} 
	
	void OnClick()
	{		
		IsSelected(true);
		
		NotificationCenter.DefaultCenter.PostNotification(this, functCall, new Hashtable(){
			{"modeButton", eventsMode}
		});
	}
}
