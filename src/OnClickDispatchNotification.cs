/*
 * On click, posts the configured notification name with this component as the sender.
 */
using UnityEngine;

public class OnClickDispatchNotification : MonoBehaviour
{
    [SerializeField] private string notificationName;
    
    public void OnClick()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, notificationName);
    }
}
