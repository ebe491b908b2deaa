/*
 * On awake, takes a color from the current game color theme, scales its RGB by colorMultiply and
 * writes it to the tween's from or to end, and can keep that end's alpha.
 */
using UnityEngine;

[RequireComponent(typeof(TweenColor))]
public class SetTweenColorToGameColorTheme : MonoBehaviour 
{
	private TweenColor tween;
	
	public enum FromOrTo
	{
		From,
		To
	}
	
	public FromOrTo fromOrTo;
	
	public GameColorTheme.GameColorThemeSettings colorToUse;

	[Tooltip ("Use the alpha that is already defined in the TweenColor, ignore the alpha defined in the color theme")]
	public bool preserveAlpha;

	[Tooltip ("Multiply the color by this value, use this to get a brighter or darker shader of the color")]
	public float colorMultiply = 1.0f;

	void Awake()
	{
		tween = gameObject.GetComponent(typeof(TweenColor)) as TweenColor;
		
		Color color = GameColorTheme.currentGameColorTheme.GetColor(colorToUse);

		float alpha = color.a;
		
		// Alpha is not multiplied; for example, (0.5, 0.4, 0.2, 1) times 1.5 becomes (0.75, 0.6,
		// 0.3, 1), and values over 1 are not clamped here.
		color = new Color(color.r * colorMultiply, color.g * colorMultiply, color.b * colorMultiply, color.a);

		if (fromOrTo == FromOrTo.To)
		{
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
