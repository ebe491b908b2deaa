// A themed button: its background and label take the colours of the game's colour theme for the
// button's style (default, secondary, important), or a colour set directly.
using UnityEngine;

public class NiceButton : MonoBehaviour
{
	public enum ButtonStyle
	{
		None,
		Default,
		Secondary,
		Important,
	}

	public UILabel label;
	public UISprite background;
	public ButtonStyle buttonStyle = ButtonStyle.Default;

	void Start()
	{
		UpdateColorTheme();
	}

	// Applies the theme's colours for the current style; None leaves the colours as they are.
	public void UpdateColorTheme()
	{
		GameColorTheme theme = GameColorTheme.currentGameColorTheme;
		if (theme == null || buttonStyle == ButtonStyle.None)
		{
			return;
		}
		switch (buttonStyle)
		{
			case ButtonStyle.Default:
				Apply(theme.buttonDefault, theme.buttonDefaultText);
				break;
			case ButtonStyle.Secondary:
				Apply(theme.buttonSecondary, theme.buttonSecondaryText);
				break;
			case ButtonStyle.Important:
				Apply(theme.buttonImportant, theme.buttonImportantText);
				break;
		}
	}

	public void SetColor(Color color)
	{
		buttonStyle = ButtonStyle.None;
		if (background != null)
		{
			background.color = color;
		}
	}

	private void Apply(Color fill, GameColorTheme.TextColorSetting text)
	{
		if (background != null)
		{
			background.color = fill;
		}
		if (label != null && text != null)
		{
			label.color = text.color;
			label.effectStyle = text.effect;
			label.effectColor = text.effectColor;
		}
	}
}
