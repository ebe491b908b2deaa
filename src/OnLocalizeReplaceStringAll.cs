/*
 * Replaces one substring with another in the UILabel and the text mesh component on this object.
 * This happens one frame after enabling and after each OnLocalize message. Both oldValue and
 * newValue pass through TryCheckSpecial, which turns known codes into their characters or the
 * currency name and leaves other text as it is.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnLocalizeReplaceStringAll : MonoBehaviour
{
    /// <summary>
    /// Each flag makes its component lookup happen once, so a missing component is not searched for
    /// on every access.
    /// </summary>
    private bool hasSearchedForLabel = false;
	private UILabel _LocalizedLabel;
    protected UILabel LocalizedLabel
    {
        get
        {
            if (_LocalizedLabel == null && !hasSearchedForLabel)
            {
                _LocalizedLabel = GetComponent<UILabel>();
                hasSearchedForLabel = true;
            }
            return _LocalizedLabel;
        }
    }
	
    private bool hasSearchedForEasyFont = false;
	private EasyFontTextMesh _LocalizedEasyFont;
    protected EasyFontTextMesh LocalizedEasyFont
    {
        get
        {
            if (_LocalizedEasyFont == null && !hasSearchedForEasyFont)
            {
                _LocalizedEasyFont = GetComponent<EasyFontTextMesh>();
                hasSearchedForEasyFont = true; 
            }
            return _LocalizedEasyFont;
        }
    }

	[SerializeField]
	private string oldValue = "(newline)";
	[SerializeField]
	private string newValue = "(space)";
	
	private Dictionary<string, string> SpecialCharacterCodes = new Dictionary<string, string>()
	{
		{"(newline)", "\n"},
		{"(space)", " "}
	};
	
	/// <summary>
	/// Adds the currency-name codes at runtime because their values come from the app
	/// configuration. ContainsKey stops repeated enables from calling Add with an existing key,
	/// which would throw.
	/// </summary>
	private void AddRuntimeSpecials()
	{
		if(!SpecialCharacterCodes.ContainsKey("(credits)"))
			SpecialCharacterCodes.Add("(credits)", App.Configuration.storeConfig.CurrencyTheme.MainCurrencyPrettyName);
		if(!SpecialCharacterCodes.ContainsKey("(CREDITS)"))
			SpecialCharacterCodes.Add("(CREDITS)", App.Configuration.storeConfig.CurrencyTheme.MainCurrencyPrettyName.ToUpper());
	}
	
	private void OnEnable()
	{
		AddRuntimeSpecials();
		
		// Give it a frame for the language to refresh
		StartCoroutine(WaitAndReplace());
	}
	
	/// <summary>
	/// Has no direct caller here. It runs only when a message named OnLocalize reaches this object.
	/// </summary>
	private void OnLocalize(Localization loc)
	{
		StartCoroutine(WaitAndReplace());
	}
	
	private IEnumerator WaitAndReplace()
	{
		yield return new WaitForEndOfFrame();
		DoReplace();		
	}
	
	protected virtual void DoReplace()
	{
		if(LocalizedLabel != null)
		{
			string tempValue = LocalizedLabel.text;
			// With the default values, this becomes Replace("\n", " "), so "Line one\nLine two"
			// turns into "Line one Line two".
			tempValue = tempValue.Replace(TryCheckSpecial(oldValue), TryCheckSpecial(newValue));
			
			LocalizedLabel.text = tempValue;
		}
				
		if(LocalizedEasyFont != null)
		{
			string tempValue = LocalizedEasyFont.Text;
			tempValue = tempValue.Replace(TryCheckSpecial(oldValue), TryCheckSpecial(newValue));
			
			LocalizedEasyFont.Text = tempValue;
		}
	}
	
	/// <summary>
	/// Unknown input comes back unchanged. For example, "abc" stays "abc", while "(CREDITS)"
	/// becomes the currency name in upper case.
	/// </summary>
	public string TryCheckSpecial(string input)
	{
		string valueOut = string.Empty;
		
		if(SpecialCharacterCodes.TryGetValue(input, out valueOut))
			return valueOut;
		
		return input;
	}
}
