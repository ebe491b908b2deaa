/*
 * Rewinds every NGUI UITweener on this object and all its descendants whenever the object is
 * disabled, and re-enables each one. The tweens then play from their start the next time the
 * object is shown.
 */
using UnityEngine;

// NOTE: there's a better version with more inspector options: OnDisableResetTweensAdvanced
public class OnDisableResetTweens : MonoBehaviour
{
	void OnDisable()
	{
		ResetEffectRecursively(this.transform, false);
	}
	
	public void ResetAndPlay()
	{
		ResetEffectRecursively(this.transform, true);
	}
	 
	public void ResetEffectRecursively(Transform t, bool play = false)
	{
		UITweener[] tweners = t.GetComponents<UITweener>();
		
		if(tweners.Length > 0)
		{
			for(int i = 0; i < tweners.Length; i++)
			{
				tweners[i].Reset();
				// Enabling a tweener lets it run, so each reset tween plays again as soon as its
				// object is active.
				tweners[i].enabled = true;
			}
		}
		
		foreach(Transform child in t)
		{
			ResetEffectRecursively(child, play);
		}
	}
}
