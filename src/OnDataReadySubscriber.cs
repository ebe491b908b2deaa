/*
 * Base class that subscribes to the OnDataReady notification in Awake and runs DoAwake once. After
 * that, each notification is forwarded to DoOnDataReady. Subclasses override the two hooks.
 */
using UnityEngine;

public class OnDataReadySubscriber : MonoBehaviour
{
    private bool _initialized = false;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        InitializeSelf();
    }

    private void InitializeSelf()
    {
        if (!_initialized)
        {
            DoAwake();
            _initialized = true;
        }
    }

    private void OnDataReady()
    {
        // Drops any notification that arrives before DoAwake has finished, so DoOnDataReady never
        // runs ahead of the subclass's own setup.
        if (!_initialized)
        {
            return;
        }

        DoOnDataReady();
    }

    protected virtual void DoAwake()
    {
    }

    protected virtual void DoOnDataReady()
    {
    }
}
