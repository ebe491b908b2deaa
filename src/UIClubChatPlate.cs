/*
 * Shows one club chat line from a ClubWallPost. A post with a member id reads as a highlighted
 * name followed by the message, and keeps the id for opening that profile. A post without one is
 * shown as a notice.
 */
using UnityEngine;

public class UIClubChatPlate : DynamicGridObject
{
	[SerializeField] private UILabel chatTextLabel;
	[SerializeField] private GameObject dividerParent;

	string memberId;
	ClubWallPost wallPost;
	string clubName = string.Empty;
	UIWidget.Pivot messagePivot;
	bool messagePivotStored;
	
	public override void UpdateInfo(IProfileCellData obj)
	{
		if(obj == null) return;
		
		if(obj.GetType() == typeof(ClubWallPost))
		{
			wallPost = (ClubWallPost)obj;
		}
		
		SetParams(wallPost.name, wallPost.message, wallPost.MemberId);
		
	}
	
	public void SetParams(string Name, string message, string memberId)
	{
		if(!messagePivotStored)
		{
			messagePivot = chatTextLabel.pivot;
			messagePivotStored = true;
		}
		if(string.IsNullOrEmpty(memberId))
		{
			// The notice text is used as a localization key, with its uppercase form as the
			// fallback. The line is centred, the divider is shown, and the UIButtonMessage is
			// disabled.
			chatTextLabel.text = "\n[FFF568]" + Localization.Localize(message, message.ToUpper(), false) + "\n";
			chatTextLabel.pivot = UIWidget.Pivot.Center;
			NGUITools.SetActive(dividerParent,true);
			GetComponent<UIButtonMessage>().enabled = false;
		}
		else
		{
			this.memberId = memberId;
			chatTextLabel.text = "[FFF568]" + Name + ":[-] "+message;
			chatTextLabel.pivot = messagePivot;
			NGUITools.SetActive(dividerParent,false);
			GetComponent<UIButtonMessage>().enabled = true;
		}
	}

	void GoToPlayerProfile()
	{
		if(memberId == string.Empty) return;
		
		UIPlayerProfileHandler.ShowPlayerProfile(memberId);
	}
}
