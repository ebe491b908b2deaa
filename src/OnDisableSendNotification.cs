/*
 * Posts the configured notification each time it is disabled, and also each time it is enabled
 * when doOnEnable is set.
 */
using UnityEngine;

public class OnDisableSendNotification : MonoBehaviour 
{
    [SerializeField]
    string notification;

    [SerializeField]
    bool doOnEnable;
    
    void OnDisable()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, notification);
    }

    void OnEnable()
    {
        if (doOnEnable)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, notification);
        }
    }
}
