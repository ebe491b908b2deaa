/*
 * Fills the gift popup from the manager's PlayersToGift each time it opens. It hides itself once
 * donations are confirmed, using the same notification the manager uses to pay out.
 */
using System.Collections.Generic;

using UnityEngine;

public class NewPlayerGiftsPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel yourRewardLabel;

    [SerializeField]
    private NewPlayerGiftsSendDonationButton sendButton;

    [SerializeField]
    public List<NewPlayerGiftsMemberButton> memberButtons;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, NewPlayerGiftsManager.OnConfirmDonations);
    }

    private void OnDestroy()
    {
        NotificationCenter.DefaultCenter.RemoveObserver(this, NewPlayerGiftsManager.OnConfirmDonations);
    }

    private void OnEnable()
    {
        NewPlayerGiftsManager manager = SocialManager.NewPlayerGifts;
        // If gifting is not allowed, the reset notification restarts the timer and swaps the lobby
        // back in, but the popup still fills from the current list.
        if (!manager.CanMemberGift())
        {
            NotificationCenter.DefaultCenter.PostNotification(this, NewPlayerGiftsManager.OnNewPlayerGiftsButtonClicked);
        }

        List<PlayerMember> playersToGift = manager.PlayersToGift;
        // Fills one button per player, in order, so memberButtons needs at least as many entries
        // as there are players.
        for (int index = 0; index < playersToGift.Count; index++)
        {
            memberButtons[index].Member = playersToGift[index];
        }

        yourRewardLabel.text = manager.RewardsWhenSelecting(playersToGift.Count).ToString(Game.numberFormatInt);
        sendButton.Members = playersToGift;
    }

    private void DonateToMembers(Notification notification)
    {
        NGUITools.SetActive(gameObject, false);
    }
}
