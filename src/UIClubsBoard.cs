/*
 * Rebuilds the member grid of the club currently open in UIClub, leaving out players that
 * SocialManager reports as not visible, and sets the member count heading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIClubsBoard : MonoBehaviour
{
	#region Public Variables
	public UILabel membersLabel;
	public Transform gridPanel;
	public DynamicGrid dynamicGrid;
	#endregion

	#region Private Variables
	private bool init = false;
	private List<UIClubPlate> plateList = new List<UIClubPlate>();
	#endregion
	#region I/O

	private System.Collections.IEnumerator UpdatePlatesWhenReady()
	{
		// OnEnable starts this wait, so the refresh runs at the end of the frame rather than
		// inside OnEnable itself.
		yield return new WaitForEndOfFrame();
		RefreshDisplay();
	}
	
	public void RefreshDisplay()
	{
		if (MonoSingleton<UIClub>.Instance == null)
			return;
		
		if (MonoSingleton<UIClub>.Instance.currentClubInfo == null)
			return;
		
		var clubInfo = MonoSingleton<UIClub>.Instance.currentClubInfo;
		
		// The grid is cleared first, so every refresh rebuilds the rows from scratch.
		dynamicGrid.ClearData();
		clubInfo.members.ForEach(member => { 
			if (!MonoSingletonSelfGenerating<SocialManager>.Instance.IsVisiblePlayer(member.MemberId)) { 
				return; 
			}
			dynamicGrid.AddData(member);
		});
		
		// The count comes from clubInfo.MembersCount, not from the number of rows added above.
		membersLabel.text = string.Format(Localization.Localize("club_members_upper", "{0} MEMBERS", false), clubInfo.MembersCount);
	}
	#endregion
	
	private void OnEnable()
	{
		StartCoroutine(UpdatePlatesWhenReady());
	}
	
	private void ControlButtonVisibility(GameObject overlay)
	{
		
	}
	


}
