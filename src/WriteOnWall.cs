/*
 * Lets the player write a message on another member's wall. PlayerDetails fills the avatar, header
 * and default text, and each logic tick refreshes a character counter out of 70. The post button
 * publishes the trimmed message and closes the panel.
 */
using UnityEngine;

public class WriteOnWall : FrameSkipper
{
	public AvatarSlot AvatarSprite;
	public UILabel HeaderLabel;
	public UILabel CharCountLabel;
	public UIInput MessageInput;
	public GameObject PostButton;

	private string entryPoint;
	private PlayerMember member;
	int maxChar = 70;
	string playerName = string.Empty;
	string input = string.Empty;

	private void Awake(){
		UIEventListener.Get(PostButton).onClick += SendWallPost;
	}

	public void PlayerDetails (PlayerMember member, string defaultMessage = "", string entryPoint = "") {
		this.member = member;
		this.entryPoint = entryPoint;
		playerName = member.name;
		AvatarSprite.SetAvatarSprite(member);
		HeaderLabel.text = string.Format(Localization.Localize("write_on_wall", " Write on {0}'s Wall:"), playerName);
		MessageInput.text = defaultMessage;
		MessageInput.selected = true;
	}
	
	protected override void UpdateLogic () {
		input = MessageInput.text.Trim ();
		
		if(input != string.Empty || input.Length < maxChar) {
			CharCountLabel.text = input.Length.ToString() + "/" + maxChar.ToString();
		}
	}

	public void SendWallPost (GameObject sender = null) {
		MessageInput.text = MessageInput.text.Trim();
		// A message that is empty after trimming is not sent, and the panel stays open.
		if (!string.IsNullOrEmpty(MessageInput.text)) {
			UIPlayerProfileHandler.Instance.PublishWallPost(member.MemberId, MessageInput.text, entryPoint);
			NGUITools.SetActive(gameObject, false);
		}
	}
}
