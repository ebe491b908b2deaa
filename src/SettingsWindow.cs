/*
 * Empty component; NoAdsPopup uses its type to reopen the settings window.
 */
using UnityEngine;

public class SettingsWindow : MonoBehaviour
{
}
