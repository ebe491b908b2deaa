/*
 * Makes a set of UITextures flash. Every strobeRate seconds they toggle between black and the
 * current light color, and every colorChangeRate seconds a new random opaque color is picked and
 * applied to all of them.
 */
using UnityEngine;

public class ColorStrobeAdditive : MonoBehaviour 
{
	public UITexture[] additiveLight;
	public float colorChangeRate = .5f;
	public float strobeRate = .1f;

	public float delay;
	
	private bool toggleLight;
	private float strobeTime = 0;
	private float colorTime = 0;

	private Color blackOut = Color.black;
	private Color lightColor = Color.white;

	Color GetRandomColor
	{
		get
		{
			return new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1);
		}
	}
	
	void Update () 
	{
		strobeTime -= Time.deltaTime;
		colorTime -= Time.deltaTime;
		
		// Both timers start at 0, so the first frame both strobes and picks a color. When both
		// timers fire in one frame, ColorChange runs last, so the lights end up lit.
		if(strobeTime <= 0)
		{
			Strobe();
			strobeTime = strobeRate;
		}
		
		if(colorTime <= 0)
		{
			ColorChange();
			colorTime = colorChangeRate;
		}
	}
	
	void ColorChange()
	{

		lightColor = GetRandomColor;
		for (int i = 0; i < additiveLight.Length; i++)
		{
			additiveLight[i].color = lightColor;
		}
	}
	
	void Strobe()
	{
		toggleLight = !toggleLight;

		for (int i = 0; i < additiveLight.Length; i++)
		{
			additiveLight[i].color = !toggleLight ? blackOut : lightColor;
		}
	}
}
