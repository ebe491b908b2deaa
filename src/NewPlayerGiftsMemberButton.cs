/*
 * Shows a gift recipient's name and avatar. The name is set at once, but the avatar is set only
 * while the button is active; otherwise OnEnable sets it later.
 */
using UnityEngine;

public class NewPlayerGiftsMemberButton : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private AvatarSlot avatarSprite;

    private PlayerMember member;
    public PlayerMember Member
    {
        get
        {
            return member;
        }
        set
        {
            member = value;

            if (isActiveAndEnabled)
            {
                avatarSprite.SetAvatarSprite(member);
            }

            nameLabel.text = member.name;
        }
    }

    private void OnEnable()
    {
        if (Member != null)
        {
            avatarSprite.SetAvatarSprite(member);
        }
    }
}
