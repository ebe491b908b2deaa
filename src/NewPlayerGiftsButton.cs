/*
 * Keeps the light effects playing while the button is enabled; a click posts the reset
 * notification that restarts the gift timer and then opens the gifts popup.
 */
using UnityEngine;

public class NewPlayerGiftsButton : MonoBehaviour
{
    [SerializeField]
    private LightEffects lightEffects;

    private void OnEnable()
    {
        lightEffects.PlayIdleAnimations();
    }

    private void OnDisable()
    {
        lightEffects.ForceStopAllAnimations();
    }

    private void OnDestroy()
    {
        lightEffects.ForceStopAllAnimations();   
    }

    private void OnClick()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "ResetRewardTimer");
        ConnectionlessPopupManager.EnableWindow<NewPlayerGiftsPopup>(128);
    }
}
