/*
 * Draws one row of the online-players list from a PlayerMember and can open that player's profile.
 */
using UnityEngine;

public class OnlinePlayerPlate : DynamicGridObject
{
    [SerializeField]
    private GameObject VIP;
    [SerializeField]
    private UILabel VIPLevelLabel;
    [SerializeField]
    private UILabel PlayerNameLabel;
    [SerializeField]
    private AvatarSlot avatarSlot;

    private string memberId;
    private PlayerMember member;

    public override void UpdateInfo(IProfileCellData obj)
    {
        if (obj == null) { return; }

        // Any non-null item is cast to PlayerMember; its id is kept so GoToPlayerProfile can open
        // the profile later.
        member = (PlayerMember)obj;
        memberId = member.MemberId;
    
        SetPlayerParam(member.name, member.Avatar, member.fbid, member.vip);
        if (avatarSlot != null) {
            avatarSlot.SetAvatarSprite(member);
        }
    }

    public void SetPlayerParam(string playerName, int avatarId, string fbid, int playerVipLevel = 0)
    {
        PlayerNameLabel.text = playerName;

        // The VIP badge follows the popup's static flag, so it shows only while the VIP list is
        // showing.
        NGUITools.SetActive(VIP, OnlinePlayersPopup.isShowVipBadge);
        VIPLevelLabel.text = playerVipLevel.ToString();
    }

    private void GoToPlayerProfile()
    {
        if (string.IsNullOrEmpty(memberId)) { return; }

        // Closes the enclosing popup before opening the profile.
        OnlinePlayersPopup onlinePlayersPopup = GetComponentInParent<OnlinePlayersPopup>();
        onlinePlayersPopup.ClosePopup();

        UIPlayerProfileHandler.ShowPlayerProfile(memberId, ProfileTab.Profile);
    }
}
