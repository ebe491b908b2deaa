// Puts every tween under this object back to its start when the object is disabled, so the effect
// plays from the beginning the next time it shows.
using UnityEngine;

public class OnDisableResetTween : MonoBehaviour
{
	void OnDisable()
	{
		ResetEffectRecursively(transform);
	}

	public void ResetEffectRecursively(Transform root)
	{
		if (root == null)
		{
			return;
		}
		foreach (UITweener tween in root.GetComponentsInChildren<UITweener>(true))
		{
			tween.Reset();
			tween.Sample(0f, false);
			tween.enabled = false;
		}
	}
}
