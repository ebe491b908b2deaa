/*
 * Overrides a UILocalize component's key, parameters and fallback text when the current game
 * appears in GameNames. GameNames, keys and defaultText are parallel arrays read at the same
 * index, and so is keyParams unless it is null or empty. The first matching entry wins. The
 * formatted default text is pushed to the widget before the key and params are set and Localize
 * runs.
 */
using UnityEngine;

public class UILocalizeBasedOnGame : MonoBehaviour
{
    public GlobalGameNames.GameNames[] GameNames;
    public string[] keys;
    public string[] defaultText;
    public string[] keyParams;
    
	void OnEnable ()
    {
        for (int i = 0; i < GameNames.Length; ++i)
        {
            if (GameNames[i] == SlotsApp.game)
            {
                // An empty key for the matching game leaves the component untouched.
                if(string.IsNullOrEmpty(keys[i]))
                {
                    break;
                }    
                    
                UILocalize localizeComponent = GetComponent<UILocalize>();
                // Splits one parameter entry per game on '|'. Example: "100|Gold" gives
                // ["100","Gold"] and "100" gives ["100"].
                string [] paramStrings = keyParams == null || keyParams.Length == 0 ? null : !keyParams[i].Contains("|") ? new string[]{keyParams[i]} : keyParams[i].Split(new char[]{'|'});
                if(!string.IsNullOrEmpty(defaultText[i]))
                {
                    updateDefaultString(localizeComponent, defaultText[i], paramStrings);
                }    
                
                localizeComponent.key = keys[i]; 
                localizeComponent.keyParams = paramStrings;
                localizeComponent.Localize();
                break;
            }
        }
	}
    
    private void updateDefaultString(UILocalize instance, string defaultString, string [] stringParams)
    {
        UIWidget w = GetComponent<UIWidget>();
        // Whichever of the two types the widget is not comes out null, and both are passed to
        // updateLabel.
        UILabel label = w as UILabel;
        UISprite sprite = w as UISprite;
        
        // Fills placeholders with the same parameters. Example: "Win {0} coins" with ["100"] gives
        // "Win 100 coins".
        if(stringParams != null)
            defaultString = string.Format(defaultString, stringParams);
                
        instance.updateLabel(ref label, ref sprite, defaultString);                    
    }    
}
