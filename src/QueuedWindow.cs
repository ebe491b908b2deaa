/*
 * Holds two settings for a window: how the background is darkened and whether clicks pass through
 * it.
 */
using UnityEngine;

public class QueuedWindow : MonoBehaviour
{
	[SerializeField]
	public WindowDarkenType DarkenBackgroundType;
		
	[HideInInspector]
	public bool AllowClickThrough = false;
}
