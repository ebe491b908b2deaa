/*
 * Fades glowObject (this object when none is assigned) to glowAlpha to glow, or to 0 to stop
 * glowing, over glowTime after glowDelay; it can glow on Start.
 */
using UnityEngine;

public class ButtonGlow : MonoBehaviour
{
	public GameObject glowObject;
	public bool glowOnStart = false;
	public float glowDelay = 0f;
	public float glowAlpha = 1f;
	public float glowTime = .5f;
	// Use this for initialization
	void Start()
	{
		if (!glowObject)
			glowObject = gameObject;
		if (glowOnStart)
			GlowOn();
	}
	public void GlowOn()
	{
		TweenAlpha.Begin(glowObject, glowTime, glowAlpha).delay = glowDelay;
	}
	public void GlowOff()
	{
		TweenAlpha.Begin(glowObject, glowTime, 0f).delay = glowDelay;
	}
}
