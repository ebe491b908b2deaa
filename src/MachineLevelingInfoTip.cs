// The tip beside the machine level bar that pops in after a machine level-up: it appears, plays its
// tweens and hides again after a few seconds.
using UnityEngine;

public class MachineLevelingInfoTip : MonoBehaviour
{
	public GameObject tipRoot;
	public float showTime = 3f;

	public void AnimateInfoTip()
	{
		GameObject root = tipRoot != null ? tipRoot : gameObject;
		NGUITools.SetActive(root, true);
		foreach (UITweener tween in root.GetComponentsInChildren<UITweener>())
		{
			tween.Reset();
			tween.Play(true);
		}
		CancelInvoke("HideTip");
		Invoke("HideTip", showTime);
	}

	private void HideTip()
	{
		NGUITools.SetActive(tipRoot != null ? tipRoot : gameObject, false);
	}
}
