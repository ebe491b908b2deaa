/*
 * Shows or hides a list of targets as full screen is toggled. Awake subscribes to the notification
 * and applies startsActive straight away. After that, each toggle makes the targets active exactly
 * when the full-screen flag differs from startsActive. For example, with startsActive true,
 * entering full screen hides them and leaving it shows them again.
 */
using UnityEngine;

public class ToggleActiveOnFullScreen : MonoBehaviour
{
    [SerializeField] private GameObject[] targets = new GameObject[0];
    [SerializeField] private bool startsActive = true;
    [SerializeField] private bool recursiveActive = true;

    public void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFullScreenToggle");
        SetTargetsActive(startsActive);
    }

    public void OnFullScreenToggle(Notification n)
    {
        bool isFullScreen = false;
        if (n != null && n.data != null && n.data.Contains("isFullScreen"))
        {
            isFullScreen = (bool)n.data["isFullScreen"];
        }
        SetTargetsActive(startsActive ? !isFullScreen : isFullScreen);
    }

    private void SetTargetsActive (bool isActive)
    {
        for (int i = 0; i < targets.Length; i++)
        {
            // NGUITools.SetActive also changes the children, while SetActiveSelf changes only the
            // target itself.
            if (recursiveActive)
            {
                NGUITools.SetActive(targets[i], isActive);
            }
            else
            {
                NGUITools.SetActiveSelf(targets[i], isActive);
            }
        }
    }
}
