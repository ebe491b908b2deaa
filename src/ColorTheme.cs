// Which colour of the current level a widget takes.
public enum ColorTheme
{
	BackgroundColor,
	ButtonColor,
	Buttons,
	ReelColor,
	MachineLevelColor
}
