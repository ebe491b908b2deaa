/*
 * On awake, takes the current level's machine color, looked up by level name, scales its RGB by
 * colorMultiply and writes it to the tween's from or to end, and can keep that end's existing
 * alpha.
 */
using UnityEngine;

[RequireComponent(typeof(TweenColor))]
public class SetTweenColorToMachineLevelColor : MonoBehaviour 
{
	private TweenColor tween;
	
	public enum FromOrTo
	{
		From,
		To
	}
	
	public FromOrTo fromOrTo;

	[Tooltip ("Use the alpha that is already defined in the TweenColor, ignore the alpha defined in the color theme")]
	public bool preserveAlpha;

	[Tooltip ("Multiply the color by this value, use this to get a brighter or darker shader of the color")]
	public float colorMultiply = 1.0f;

	void Awake()
	{
		LevelDefinition level = LevelManager.getLevelDefinition(LevelManager.CurrentLevel.levelName);
		Color color = level.machineLevelColor;
		color = new Color(color.r * colorMultiply, color.g * colorMultiply, color.b * colorMultiply, color.a);
		
		tween = gameObject.GetComponent(typeof(TweenColor)) as TweenColor;
		
		if (fromOrTo == FromOrTo.To)
		{
			if (preserveAlpha)
			{
				// The alpha is copied after the multiply, so colorMultiply never changes it.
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
