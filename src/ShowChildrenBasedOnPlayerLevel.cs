/*
 * On the first OnDataReady notification, activates every direct child if the player's level lies
 * within the inclusive range from showIfAboveLevel to showIfBelowLevel. With the defaults that
 * range is 0 to 999.
 */
using UnityEngine;

public class ShowChildrenBasedOnPlayerLevel : MonoBehaviour
{
    public int showIfBelowLevel = 999;
    public int showIfAboveLevel;
    bool ranOnce = false;
    void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
    }

    public void OnDataReady()
    {
        // Later notifications are ignored. Children are never deactivated here, so a level outside
        // the range just leaves them as they were.
        if (ranOnce)
        { return; }
        ranOnce = true;
        if (App.Player.level <= showIfBelowLevel && App.Player.level >= showIfAboveLevel)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);

            }
        }

    }
}
