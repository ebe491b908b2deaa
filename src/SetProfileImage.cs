/*
 * Lets the player pick a profile avatar by scrolling a horizontal grid with arrow buttons, then
 * saves the choice. The selected avatar is worked out from the scroll offset: the grid's cell
 * width sets the size of one step, and currentPosX holds the resting position after each tween.
 * While a tween runs, tweening blocks further scrolls and selections. Arrow handlers are hooked up
 * on enable and removed on disable, and pressing select stores the avatar, hides this object and
 * so brings up the edit-profile popup.
 */
using UnityEngine;

public class SetProfileImage : MonoBehaviour
{
    enum ScrollDirection
    {
        Left,
        Right
    }

    /// <summary>
    /// Gets the index of the avatar.
    /// </summary>
    /// <value>Returns the avatar id.</value>
    int AvatarIndex
    {
        get
        {
            int index = (int)(-(currentPosX / scrollAmount));

            if (index >= AvatarGrid.avatarSlotList.Count)
            {
                index = AvatarGrid.avatarSlotList.Count - 1;
            }

            return AvatarGrid.avatarSlotList[index].AvatarIndex;
        }
    }

    [SerializeField]
    public GameObject LeftArrow;

    [SerializeField]
    public GameObject RightArrow;

    [SerializeField]
    public GameObject ScrollObject;

    [SerializeField]
    public GenerateAvatars AvatarGrid;

    private float currentPosX;
    private bool tweening;
    [SerializeField]
    public GameObject selectButton;
    private float scrollLimit;
    private float scrollAmount = 300f;
    UIGrid Grid;

    void Start()
    {
        // The select button listener stays for the object's lifetime and is removed only in
        // OnDestroy, unlike the arrow listeners.
        UIEventListener.Get(selectButton).onClick += SendAvatarIndex;
        Grid = AvatarGrid.GetComponent<UIGrid>();
        // Replaces the 300 default so one scroll step moves exactly one grid cell.
        scrollAmount = Grid.cellWidth;
    }

    void Destroy()
    {
        UIEventListener.Get(selectButton).onClick -= SendAvatarIndex;
    }

    void OnDestroy()
    {
        Destroy();
    }

    /// <summary>
    /// Register/Unregister to Left and Right Arrows Button
    /// </summary>
    void OnEnable()
    {
        Register();
        // Delayed so the avatar grid has time to fill avatarSlotList before it is searched.
        Invoke("CenterOnProfile", 0.2f);
    }

    void OnDisable()
    {
        Unregister();
        // Hiding this object, as SendAvatarIndex does, returns the user to the edit-profile popup.
        UIPlayerProfileHandler.popUpManager.ShowPopUp<EditPlayerProfile>();
    }

    void CenterOnProfile()
    {
        int currentAvatarId = App.Player.Properties.profile_avatar_id;

        for (int i = 0; i < AvatarGrid.avatarSlotList.Count; i++)
        {
            int avatarIndex = AvatarGrid.avatarSlotList[i].AvatarIndex;

            // Stops at the first slot that is -2 or the current avatar; if none matches, the
            // scroll position is left as it was.
            if (avatarIndex == -2 || avatarIndex == currentAvatarId)
            {
                ScrollObject.transform.localPosition = new Vector3(-(i * scrollAmount), ScrollObject.transform.localPosition.y, ScrollObject.transform.localPosition.z);
                currentPosX = ScrollObject.transform.localPosition.x;
                break;
            }
        }
    }

    void Register()
    {
        UIEventListener.Get(LeftArrow).onClick += OnLeftArrowClick;
        UIEventListener.Get(RightArrow).onClick += OnRightArrowClick;
    }

    void Unregister()
    {
        UIEventListener.Get(LeftArrow).onClick -= OnLeftArrowClick;
        UIEventListener.Get(RightArrow).onClick -= OnRightArrowClick;
    }

    void OnRightArrowClick(GameObject sender)
    {
        // Offset of the last slot, e.g. 5 avatars with a step of 300 gives -1200.
        scrollLimit = -(AvatarGrid.NumOfAvatars * scrollAmount - scrollAmount);

        if (ScrollObject.transform.localPosition.x <= scrollLimit)
        {
            return;
        }

        Go.killAllTweensWithTarget(ScrollObject);
        // The right arrow moves the content left, toward more negative x.
        ScrollGrid(SetProfileImage.ScrollDirection.Left);
    }

    void OnLeftArrowClick(GameObject sender)
    {
        if (ScrollObject.transform.localPosition.x >= 0)
        {
            return;
        }

        Go.killAllTweensWithTarget(ScrollObject);
        // Already at or right of 0, the first slot, this arrow does nothing.
        ScrollGrid(SetProfileImage.ScrollDirection.Right);
    }

    void ScrollGrid(ScrollDirection direction)
    {
        if (tweening)
        {
            return;
        }

        tweening = true;
        // The target is built from currentPosX, not the live position, so each step lands on an
        // exact multiple of scrollAmount.
        Go.to(ScrollObject.transform, 0.5f, new GoTweenConfig()
            .localPosition(new Vector3(direction == ScrollDirection.Right
                ? currentPosX + scrollAmount
                : currentPosX - scrollAmount, ScrollObject.transform.localPosition.y, ScrollObject.transform.localPosition.z))
           .setEaseType(GoEaseType.QuadOut).onComplete(tweenComplete => OnTweenComplete()));
    }

    void OnTweenComplete()
    {
        currentPosX = ScrollObject.transform.localPosition.x;
        tweening = false;
    }

    void SendAvatarIndex(GameObject sender)
    {
        if (tweening)
        {
            return;
        }

        // The same AvatarIndex goes to the profile handler, the club member info and the player
        // properties.
        MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.Avatar = AvatarIndex;

        if (ClubManager.Instance != null && ClubManager.userClubInfo != null)
        {
            ClubManager.userClubInfo.userMemberInfo.Avatar = AvatarIndex;

            ClubManager.Instance.sync(true);
        }

        NotificationCenter.DefaultCenter.PostNotification(this, "ClubAvatarUpdate");

        App.Player.Properties.profile_avatar_id = AvatarIndex;

        App.Player.SaveState();

        MonoSingleton<UIPlayerProfileHandler>.Instance.UpdatePlayerProperties();

        // Triggers OnDisable, which removes the arrow listeners and shows the edit-profile popup.
        NGUITools.SetActive(gameObject, false);
    }
}
