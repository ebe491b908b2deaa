/*
 * When data is ready, opens the message popup if the server parsed any messages, then notifies
 * NewsFlash, then runs the base handling.
 */
using UnityEngine;

public class ServerMessageController : OnDataReadySubscriber
{
    protected override void DoOnDataReady()
    {
        TryRetrieveMessages();
        NewsFlash.DataReady();
        base.DoOnDataReady();
    }

    private void TryRetrieveMessages()
    {
        if (ServerHandler.Instance.ParsedMessages.Count > 0)
        {
            ConnectionlessPopupManager.GetWindow<MessagePopup>().Show();
        }
    }
}
