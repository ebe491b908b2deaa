/*
 * Marker component on the loaded help prefab; the help loader and scrollbar locate the help
 * content by this type.
 */
using UnityEngine;

public class FullScreenHelpContents : MonoBehaviour
{
#region Variables
    private UIViewport viewport;
#endregion
}
