/*
 * Holds the recipients set by the popup and, on click, posts the confirm-donations notification
 * with them under selectedMembers, the key the manager's DonateToMembers reads.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class NewPlayerGiftsSendDonationButton : MonoBehaviour
{
    private List<PlayerMember> members;

    public List<PlayerMember> Members
    {
        get { return members; }
        set { members = value; }
    }

    private void OnClick()
    {
        NotificationCenter.DefaultCenter.PostNotification
                (
                    this,
                    NewPlayerGiftsManager.OnConfirmDonations,
                    new Hashtable()
                    {
                        { "selectedMembers", Members }
                    }
                );
    }
}
