/*
 * Start bar whose button collider is re-enabled on show and disabled while its fade tweens reverse
 * before the object deactivates.
 */
using UnityEngine;

using Core;

public class FreeSpinStartBar : MonoBehaviour
{
	public UILabel spinsStartLabel;
	
	public Collider buttonCollider;
	public TweenAlpha[] tweenAlphas = new TweenAlpha[0];
	
	
	void OnEnable()
	{
		this.buttonCollider.enabled = true;
	}
	
	public void CloseAnimation()
	{
		this.buttonCollider.enabled = false;
		if (this.tweenAlphas.Length > 0)
		{
			for (int i = 0; i < this.tweenAlphas.Length; i++)
			{
				this.tweenAlphas[i].Play(false);
			}
			// Waits out the first tween only, e.g. delay 0.2 plus duration 0.5 gives 0.75s.
			Invoke("ShutOff", this.tweenAlphas[0].delay + this.tweenAlphas[0].duration + 0.05f);
		}
	}
	
	void ShutOff()
	{
		NGUITools.SetActive(this.gameObject, false);
	}
}
