/*
 * Tints the sprite one color while the watched input is blank, and another color once it has text.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ToggleSpriteByInputText : FrameSkipper 
{
	[SerializeField] private UIInput inputToCheck;
	
	private UISprite sprite;
	[SerializeField] private Color enabledColor = Color.white;
	[SerializeField] private Color disabledColor = Color.white;
	[SerializeField] private bool startDisabled = true;
	
	void Start () 
	{
		sprite = GetComponent<UISprite>();
		// The enabled color is taken from the sprite itself here, replacing any inspector value.
		enabledColor = sprite.color;
		sprite.color = disabledColor;
	}
	
	protected override void UpdateLogic () 
	{
		if(inputToCheck == null) return;
				
		string currentText = inputToCheck.text.Trim();
		
		if(string.IsNullOrEmpty(currentText))
		{
			sprite.color = disabledColor;
		}
		else
		{
			sprite.color = enabledColor;
		}
	}

	public void OnSubmit(string text)
	{
		// Unlike UpdateLogic, this does not trim, so text made only of spaces counts as filled
		// until the next check.
		if(string.IsNullOrEmpty(text))
		{
			sprite.color = disabledColor;
		}
		else
		{
			sprite.color = enabledColor;
		}
	}
}
