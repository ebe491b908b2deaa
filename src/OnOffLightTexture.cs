/*
 * Blinks a UITexture forever by chaining Invokes. Each cycle waits (a fixed delay or a random time
 * in range), turns the texture on for duration, then turns it off and waits again. With
 * startEnable set, the first cycle begins with the lit phase.
 */
using UnityEngine;

public class OnOffLightTexture : MonoBehaviour
{
	private UITexture texture;
	public float delay = 1f;
	public bool randomDelay = false;
	public Vector2 randomDelayRange = new Vector2(1f, 2f);
	public float duration = 1f;
	public bool startEnable = false;
	
	// Use this for initialization
	void Start () 
	{
		texture = GetComponent<UITexture>();
		if(startEnable == false)
		{
			enableTexture();
		}
		else
		{
			toggleTextureOn();
		}
	}
	
	void enableTexture()
	{
		if(randomDelay == false)
		{
			Invoke("toggleTextureOn", delay);
		}
		else
		{
			// Float Random.Range includes both ends, so with the defaults the wait is 1 to 2
			// seconds.
			float randomDelayTime = UnityEngine.Random.Range(randomDelayRange.x, randomDelayRange.y);
			Invoke("toggleTextureOn", randomDelayTime);
		}
	}	
	
	void toggleTextureOn()
	{
		texture.enabled = true;
		
		Invoke("toggleTextureOff", duration);
	}
	
	void toggleTextureOff()
	{
		texture.enabled = false;
		
		enableTexture();
	}
}
