/*
 * On a destination-reached message it hides the sprite, plays the particles and optionally posts a
 * notification. It then destroys its own object and deactivates a target transform, each either
 * right away or after its own delay.
 */
using UnityEngine;

public class DestinationReachedEffect : MonoBehaviour
{
	public ParticleSystem particles;
	public UISprite sprite;
	public float delayDisable;
	public Transform immediatelyDisableOnReached;
	public bool destroySelf = true;
	public float destroyDelay = 0.25f;
	public string postNotification = string.Empty;

	void DestinationReached()
	{
		if (sprite) sprite.alpha = 0;
		if (particles) particles.Play();
		if (!string.IsNullOrEmpty(postNotification))
		{
			NotificationCenter.DefaultCenter.PostNotification(this, postNotification);
		}

		if (destroySelf)
		{
			if (destroyDelay <= 0)
			{
				DestroySelf ();
			}
			else
			{
				Invoke ("DestroySelf", destroyDelay);
			}
		}
		if (immediatelyDisableOnReached)
		{
			// A cancelled spin skips the delay, and the target is disabled at once.
			if (delayDisable <= 0 || ReelsManager.Instance.spinCancelled)
			{
				DisableSelf();
			}
			else
			{
				Invoke("DisableSelf", delayDisable);
			}
		}
	}

	private void DestroySelf ()
	{
		// Cancelling the pending disable and running it now keeps the target from staying active
		// once this object is gone.
		if (immediatelyDisableOnReached)
		{
			CancelInvoke("DisableSelf");
			DisableSelf();
		}
		NGUITools.Destroy (this.gameObject, true);
	}
	
	void DisableSelf()
	{
		NGUITools.SetActive(immediatelyDisableOnReached.gameObject,false);
	}
}
