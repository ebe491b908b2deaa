// Colours the widget on its object with one colour of the current game colour theme, at start and whenever asked again.
using UnityEngine;

public class ApplyGameColorTheme : MonoBehaviour
{
	public GameColorTheme.GameColorThemeSettings colorToUse = GameColorTheme.GameColorThemeSettings.ButtonDefault;
	public bool preserveAlpha;

	void Start()
	{
		ApplyColorTheme();
	}

	public void ApplyColorTheme()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null || GameColorTheme.currentGameColorTheme == null)
		{
			return;
		}
		Color color = GameColorTheme.currentGameColorTheme.GetColor(colorToUse);
		if (preserveAlpha)
		{
			color.a = widget.color.a;
		}
		widget.color = color;
	}
}
