/*
 * Shows the online status, the online count and one random online avatar in the lobby. OnDataReady
 * starts the fetch and checkStatus receives the result.
 */
using System.Collections.Generic;

using UnityEngine;

public class OnlinePlayersLobby : MonoBehaviour
{
    public UILabel statusLabel;
    public UILabel countOnline;
    public AvatarSlot avatarSlot;

    private bool buttonAvailable = false;
    private bool isInitialized = false;

    private void Awake()
    {
        SocialDelegator.Get(this).onOnlinePlayers += checkStatus;
    }

    public void OnDataReady(Notification n)
    {
        SocialDelegator.Get(this).GetOnlinePlayers();
    }

    void checkStatus(bool success, List<PlayerMember> onlinePlayersMemberList)
    {
        if (success)
        {
            statusLabel.text = Localization.Localize("online", "ONLINE");

            // A list under 100 is counted directly, so 42 players show 42; a list of 100 or more
            // shows SocialManager's OnlineMembersCount instead.
            int count = (onlinePlayersMemberList.Count < 100) ? onlinePlayersMemberList.Count : SocialManager.Instance.OnlineMembersCount;

            countOnline.text = count.ToString();
            buttonAvailable = true;

            if (count > 0)
            {
                avatarSlot.SetAvatarSprite(onlinePlayersMemberList[Random.Range(0, onlinePlayersMemberList.Count)]);
            }
        }
        else
        {
            statusLabel.text = Localization.Localize("intreq_upper", "INT. REQ");
            // Clicks are ignored until the first response arrives, whether it succeeds or not.
            buttonAvailable = true;
        }
    }

    void ClickOnlineButton()
    {
        if (buttonAvailable == false) { return; }

        ConnectionlessPopupManager.EnableWindow<OnlinePlayersPopup>(128);
    }
}
