/*
 * On awake, replaces the tween's from or to color with a current-level color chosen by colorToUse,
 * and can keep the alpha the tween already has.
 */
using UnityEngine;

[RequireComponent(typeof(TweenColor))]
public class SetTweenColorToColorTheme : MonoBehaviour 
{
	private TweenColor tween;
	
	public enum FromOrTo
	{
		From,
		To
	}
	
	public FromOrTo fromOrTo;
	
	public ColorTheme colorToUse;
	
	[Tooltip ("Use the alpha that is already defined in the TweenColor, ignore the alpha defined in the color theme")]
	public bool preserveAlpha;
	
	void Awake()
	{
		tween = gameObject.GetComponent(typeof(TweenColor)) as TweenColor;
		
		Color color;
		
		if (colorToUse == ColorTheme.Buttons)
		{
			color = LevelManager.CurrentLevel.buttons;
		}
		else if (colorToUse == ColorTheme.ReelColor)
		{
			color = LevelManager.CurrentLevel.reelsBG;
		}
		else if (colorToUse == ColorTheme.MachineLevelColor)
		{
			color = LevelManager.CurrentLevel.machineLevelColor;
		}
		else
		{
			// Any theme value not handled above falls back to magenta.
			color = Color.magenta;
		}
		
		float alpha = color.a;
		
		if (fromOrTo == FromOrTo.To)
		{
			// With preserveAlpha on, only RGB comes from the level; the alpha already on that end
			// of the tween is kept.
			if (preserveAlpha)
			{
				color.a = tween.to.a;
			}
			tween.to = color;
		}
		else
		{
			if (preserveAlpha)
			{
				color.a = tween.from.a;
			}
			tween.from = color;
		}
	}
}
