/*
 * Shows and hides a wild respin popup. ShowEffect activates the root if it is off, or reactivates
 * the animation group if the root is already on; HideEffect deactivates the root and switches the
 * group back on so it is active the next time the root shows.
 */
using UnityEngine;

public class WildReSpinPopup : MonoBehaviour
{
	[SerializeField]
	private GameObject effectRoot;
	[SerializeField]
	private GameObject animGroup;
	[SerializeField]
	private TweenPosition tpBottomUI;
	
	private bool hideGroup;
	
	public void ShowEffect()
	{
		hideGroup = false;
		if (!effectRoot.activeSelf)
		{
			NGUITools.SetActive(effectRoot, true);
		}
		else
		{
			NGUITools.SetActive(animGroup, true);
		}
	}

	public void HideEffect()
	{
		hideGroup = true;
		DisableGroup();
	}

	private void DisableGroup()
	{
		if (hideGroup)
		{
			NGUITools.SetActive(effectRoot, false);
			NGUITools.SetActive(animGroup, true);
		}
	}
}
