/*
 * Posts an UpdatePlayerStats notification with no sender when clicked.
 */
using UnityEngine;

public class ButtonUpdatePlayerStats : MonoBehaviour
{
    void OnClick()
    {
        NotificationCenter.DefaultCenter.PostNotification(null, "UpdatePlayerStats");
    }
}
