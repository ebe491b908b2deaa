/*
 * Swaps one lobby slot between the online-players lobby and the new-player gifts button, driven by
 * notifications. OnEnableNewPlayerGifts shows the gifts button, ResetRewardTimer brings the lobby
 * back, and OnDataReady is passed on to the lobby.
 */
using UnityEngine;

public class OnlineNewPlayersWrapper : MonoBehaviour 
{

    [SerializeField]
    private OnlinePlayersLobby onlinePlayersLobby;
    [SerializeField]
    private NewPlayerGiftsButton newPlayerGiftsButton;

    private void Awake() 
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnEnableNewPlayerGifts");
        NotificationCenter.DefaultCenter.AddObserver(this, "ResetRewardTimer");

        // The lobby, like the gifts button below, appears only while SocialManager is available.
        NGUITools.SetActive(onlinePlayersLobby.gameObject, FD.IsAvailable<SocialManager>());
    }

    private void OnDestroy()
    {
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnEnableNewPlayerGifts");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "ResetRewardTimer");
    }

    private void OnDataReady(Notification n) 
    {
        // Forwarding this starts the lobby's online-players request.
        onlinePlayersLobby.OnDataReady(n);
    }
    
    public void OnEnableNewPlayerGifts()
    {
        NGUITools.SetActive(onlinePlayersLobby.gameObject, false);
        NGUITools.SetActive(newPlayerGiftsButton.gameObject, true && FD.IsAvailable<SocialManager>());
    }

    public void ResetRewardTimer()
    {
        NGUITools.SetActive(onlinePlayersLobby.gameObject, true && FD.IsAvailable<SocialManager>());
        NGUITools.SetActive(newPlayerGiftsButton.gameObject, false);
    }
}
