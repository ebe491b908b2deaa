/*
 * Grid cell for one player in the blocked list, showing their name and either an unblock or a
 * block button according to SocialManager's stored state.
 */
using UnityEngine;

public class BlockedPlayerPlate : DynamicGridObject {
	
	[SerializeField] UILabel PlayerNameLabel;
	[SerializeField] GameObject BlockButton;
	[SerializeField] GameObject UnblockButton;
	
	private string memberId;
	private bool isPlayerBlocked = true;

	public override void UpdateInfo(IProfileCellData obj){
		if(obj==null){
			return;
		}
		// The cast throws if the cell data is not a PlayerMember.
		PlayerMember player = (PlayerMember)obj;
		PlayerNameLabel.text = player.name;
		memberId = player.MemberId;
		isPlayerBlocked = SocialManager.Instance.IsBlockedPlayer(memberId);
		UpdateBlockButtons();
	}

	/// <summary>
	/// Each toggle swaps the buttons and sends the change to SocialManager at once.
	/// </summary>
	void UnblockPlayer () {
		isPlayerBlocked = false;
		UpdateBlockButtons();
		UpdateStatus();
	}

	void BlockPlayer () {
		isPlayerBlocked = true;
		UpdateBlockButtons();
		UpdateStatus();
	}

	void UpdateBlockButtons () {
		NGUITools.SetActive(UnblockButton, isPlayerBlocked);
		NGUITools.SetActive(BlockButton, !isPlayerBlocked);
	}

	void UpdateStatus () {
		if (isPlayerBlocked) {
			SocialManager.Instance.BlockMember(memberId);
		} else {
			SocialManager.Instance.UnblockMember(memberId);
		}
	}
}
