/*
 * When clicked, opens the settings window only if the OtherWindowsManager found in Start reports
 * no active windows. Start must therefore run before any click.
 */
using UnityEngine;

public class SettingsAndHelpButton : MonoBehaviour
{
    private OtherWindowsManager otherWindowsManager;
    public GameObject settingsWindow;

    public void Start()
    {
        if (!otherWindowsManager)
        {
            otherWindowsManager = FindObjectOfType(typeof(OtherWindowsManager))as OtherWindowsManager;
        }
    }

    public void OnClick()
    {

        if (otherWindowsManager.DebugGetActiveWindowsCount() == 0)
        {

            NGUITools.SetActive(settingsWindow, true);
        }
    }
}
