/*
 * On each enable, caches the required UIScrollBar and the first FullScreenHelpContents found in
 * the scene, looking each one up only while it is unset.
 */
using UnityEngine;

[RequireComponent(typeof(UIScrollBar))]
public class FullScreenHelpScrollbar : MonoBehaviour
{
	private UIScrollBar scrollBar;
	private FullScreenHelpContents helpContents;

	private void OnEnable()
	{
		if(!scrollBar)
		{
			scrollBar = GetComponent<UIScrollBar>();
		}

		if(!helpContents)
		{
			helpContents = FindObjectOfType<FullScreenHelpContents>();
		}
	}
}
