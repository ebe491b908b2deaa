/*
 * Posts an UpdatePlayerStats notification with no sender whenever this object is disabled.
 */
using UnityEngine;

public class OnDisableUpdatePlayerStats : MonoBehaviour
{
    void OnDisable()
    {
		NotificationCenter.DefaultCenter.PostNotification(null, "UpdatePlayerStats");
    }	
}
