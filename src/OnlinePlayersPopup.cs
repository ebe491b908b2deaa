/*
 * Shows the online players in a grid with two tabs: all online players, and the same players
 * sorted by VIP level. It fetches the list each time it opens. A successful fetch stores both
 * lists and opens the online tab; a failure shows a no-connection popup and closes. The static
 * isShowVipBadge tells the row plates which tab is showing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OnlinePlayersPopup : MonoBehaviour
{
    public UISprite OnlineButton;
    public UISprite VIPButton;
    public DynamicGrid OnlineListGrid;

    private List<PlayerMember> vipPlayerMemberList;
    private List<PlayerMember> onlinePlayersMemberList;

    private const string brownBtnSpriteName = "BrownButton";
    private const string purpleBtnSpriteName = "PurpleButton";
    
    public static bool isShowVipBadge
    {
        get;
        private set;
    }

    public static int SortByVip(PlayerMember a, PlayerMember b)
    {
        // Sorts by vip, highest first: levels 3, 0, 5 become 5, 3, 0. List.Sort is unstable, so
        // players with equal levels may come in any order.
        return b.vip.CompareTo(a.vip);
    }

    private void Awake()
    {
        SocialDelegator.Get(this).onOnlinePlayers += LoadOnlinePlayers;
    }

    private void OnEnable()
    {
        SocialDelegator.Get(this).GetOnlinePlayers();
    }

    public void LoadOnlinePlayers(bool success, List<PlayerMember> onlinePlayers)
    {
        if (success)
        {
            onlinePlayersMemberList = onlinePlayers;

            vipPlayerMemberList = new List<PlayerMember>();

            foreach (PlayerMember member in onlinePlayersMemberList)
            {
                vipPlayerMemberList.Add(member);
            }

            vipPlayerMemberList.Sort(SortByVip);

            //Display online first
            SwitchToOnline();
        }
        else
        {
            NoConnectionPopup.ShowPopup("OnLinePlayers", null);
            NGUITools.SetActive(gameObject, false);
        }
    }

    private void ShowOnlinePlayers()
    {
        // The flag is set before the null check, so the badge matches the chosen tab even before
        // any data arrives.
        isShowVipBadge = false;

        if (onlinePlayersMemberList == null) { return; }

        OnlineListGrid.dataInfo = onlinePlayersMemberList.Cast<IProfileCellData>().ToList();

    }

    private void ShowVIPPlayers()
    {
        isShowVipBadge = true;

        if (vipPlayerMemberList == null) { return; }

        OnlineListGrid.dataInfo = vipPlayerMemberList.Cast<IProfileCellData>().ToList() ;
    }

    public void ClosePopup()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void OnDisable()
    {
        // Rows are destroyed on close and rebuilt from a new fetch on the next open.
        OnlineListGrid.DestroyChildren();
        ResourceCleaner.Instance.Release();
    }
    
    private void SwitchToOnline()
    {
        // The active tab's button is purple and the other is brown.
        VIPButton.spriteName = brownBtnSpriteName;
        OnlineButton.spriteName = purpleBtnSpriteName;
        ShowOnlinePlayers();
    }

    private void SwitchToVIP()
    {
        OnlineButton.spriteName = brownBtnSpriteName;
        VIPButton.spriteName = purpleBtnSpriteName;
        ShowVIPPlayers();
    }
}
