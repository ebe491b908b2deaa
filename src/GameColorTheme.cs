/*
 * Holds one game's visual theme as a ScriptableObject asset: colors, sprite names, borders, text
 * styles, scratch card textures and atlases. The running game's theme is loaded from "ColorTheme_"
 * plus its path name on first access to currentGameColorTheme and kept in a static field. It stays
 * there until FlushStatics clears it or LoadGameColorTheme runs again. UI code asks for a color or
 * text style by a GameColorThemeSettings value. The three lookup methods map several values to the
 * same field and fall back to white, or to the title style, for values they do not handle.
 */
using UnityEngine;

[System.Serializable]
public class GameColorTheme : ScriptableObject
{
	/// <summary>
	/// Unity saves enum fields as integers, so inserting or reordering members shifts saved
	/// selections. None, SpecialOverlay and SpinButton have no case in GetColor, so they return
	/// white.
	/// </summary>
	public enum GameColorThemeSettings
	{
		None,
		ButtonDefault,
		ButtonImportant,
		Trough,
		Window,
		WindowBackground,
		VIP,
		VIPBackground,
		VIPWindow,
		VIPLight,
		ButtonBevelOverlay,
		WindowBevelOverlay,
		SpecialOverlay,
        PlayerExprienceBar,
        SpinButton,
        ButtonSecondary,
        TitleText,
        DescriptionText,
        Subtext,
        WindowGradientTop,
        WindowGradientBottom,
   	}

    [SerializeField][PopupAttribute(new object[]{ "Default", "_gold" })]
    string spriteSuffix = "Default";

    /// <summary>
    /// "Default" becomes an empty string; any other stored value, such as "_gold", is returned
    /// unchanged.
    /// </summary>
    public string GetSpriteSuffix() 
    { 
    	return (spriteSuffix == "Default") ? string.Empty : spriteSuffix; 
    }

    /// <summary>
    /// Color Theme Settings, 2 main parts:
    /// Color - behind the sprite defining each, set in the sprite and then hue shifted per game to have the above colors
    /// This color is applied to sprite at start using game theme's coor value
    /// Border - this gives the border that masks the color so only the bottom sliced part is visible
    /// </summary>

    // BUTTON
    [Header("Buttons")]
    public Color buttonDefault = new Color(0.04f, 1f, 0.58f); // used for play btns
    public Color buttonSecondary = new Color(0f, 1f, 1f);
    public Color buttonImportant = new Color(0f, 1f, 1f);
    public BorderSettings buttonFillAdjust; // defines border for outer sprite within sprite
    public bool useButtonBevelOverlay = true; // turns on or off the facets on btn
    /// <summary>
    /// Private and without SerializeField, so Unity does not save it and every theme returns this
    /// opaque white for ButtonBevelOverlay.
    /// </summary>
    Color buttonBevelOverlay = new Color(1.0f, 1.0f, 1.0f, 1.0f); // opacity of inner button bevel.
    public BorderSettings buttonOverlayBorder; // defines border for inner bevel sprite within sprite
    public string buttonSpriteName = "sliced_btn_fill_bg"; // Sprite name for buttons
    public string buttonBevelOverlaySprite = "sliced_btn_overlay"; // Sprite name for buttons bevels

    public Color trough = Color.white; // defaults to white
    public string troughSpriteName = "box_trough"; // Sprite name for troughs

    //WINDOW
    public Color windowTop = new Color(0.05f, 0.23f, 0.29f); // defaults to top of gradient V4
    public Color windowBottom = new Color(0.2f, 0.43f, 0.49f); // defaults to bottom of gradient V1
    public string windowSpriteName = "sliced_window_fill_bg"; // Sprite name for windows
    /// <summary>
    /// Hidden in the inspector but still serialized. GetColor returns it for Window, while the
    /// gradient uses windowTop and windowBottom.
    /// </summary>
    [HideInInspector]
    public Color windowSolid = new Color(0, 0.13f, 0.16f);
    /// <summary>
    /// Half-transparent black, returned for WindowBackground.
    /// </summary>
    [HideInInspector]
    public Color windowBackground = new Color(0, 0, 0, 0.5f);
    public bool useBevelOverlayOnWindow = true; // turns on or off the facets on the window.
    /// <summary>
    /// Not serialized either, so WindowBevelOverlay always returns this opaque white.
    /// </summary>
    Color windowBevelOverlay = new Color(1.0f, 1.0f, 1.0f, 1.0f); // opacity of inner window bevel.
    public BorderSettings windowOverlayBorder; // defines border for inner bevel sprite within sprite
    public string windowBevelOverlaySprite = "button_white03_overlay"; // Sprite name for window bevels

    //VIP
    [Header("VIP")]
    public Color VIP = new Color(0.46f, 0.149f, 0.717f, 1.0f);  // used for VIP color
    /// <summary>
    /// All four VIP colors start equal, but each has its own GetColor case and can be set
    /// separately.
    /// </summary>
    public Color VIPBackground = new Color(0.46f, 0.149f, 0.717f, 1.0f);
    public Color VIPWindow = new Color(0.46f, 0.149f, 0.717f, 1.0f);
    public Color VIPLight = new Color(0.46f, 0.149f, 0.717f, 1.0f);

    //Misc
    [Header("Misc")]
    public Color playerXPFill = new Color(0, 1f, 0.56f);

    //--------------------------------------------------
    // Scratch card
    //--------------------------------------------------
    [Header("Scratch card:")]
    public Texture ScratchCardTexture;
    public Texture ScratchLayerTexture;

    //--------------------------------------------------
    // Game Logos
    //--------------------------------------------------
    [Header("Atlases")]
    public UIAtlas gameLogos;
    public UIAtlas avatarsAtlas;

    //--------------------------------------------------

    [System.Serializable]
    public class TextColorSetting
    {
        /// <summary>
        /// GetTextEffectColor reads color or effectColor from one of these, and GetTextColorSetting
        /// hands back the whole object.
        /// </summary>
        public Color color = Color.white;
        public UILabel.Effect effect;
        public Color effectColor = new Color(0.25f, 0.25f, 0.25f, 0.25f);
        public Vector2 effectDistance = new Vector2(1,1);
        public int maxFontScale = 0;
    }
    
    public TextColorSetting buttonDefaultText;
    public TextColorSetting buttonSecondaryText;
    public TextColorSetting buttonImportantText;
   
    [Header("Window")]
    public TextColorSetting titleText;
    public TextColorSetting descriptionText;
    public TextColorSetting subtext;
    
    [System.Serializable]
    public class BorderSettings
    {
        /// <summary>
        /// All four pixel insets default to 2; the constructor sets them together with the position
        /// offset in one call.
        /// </summary>
        [Tooltip("Number of pixels to offset from left")]
        public int left = 2;
        [Tooltip("Number of pixels to offset from right")]
        public int right = 2;
        [Tooltip("Number of pixels to offset from top")]
        public int top = 2;
        [Tooltip("Number of pixels to offset from bottom")]
        public int bottom = 2;
        public Vector3 positionOffset = new Vector3(0f, 0f, 0f);
        public BorderSettings(int borderLeft, int borderRight, int borderTop, int borderBottom, Vector3 borderPositionOffset)
        {
            left = borderLeft;
            right = borderRight;
            top = borderTop;
            bottom = borderBottom;
            positionOffset = borderPositionOffset;
        }
    }

    //--------------------------------------------------
    // Static functions
    //--------------------------------------------------   

    public static GameColorTheme currentGameColorTheme
    {
    	// Loads lazily from the configured game path. A failed load leaves null, so every later
    	// access tries again and logs another warning.
    	get
    	{
    		if (_currentGameColorTheme == null)
		    {
                _currentGameColorTheme = LoadGameColorTheme(SlotsApp.getConfig().appConfig.gamePathName);
            }
    		return _currentGameColorTheme;
    	}
    }
	[System.NonSerialized]
	private static GameColorTheme _currentGameColorTheme;

    //--------------------------------------------------
    // GameColorTheme functions
    //--------------------------------------------------

    public Color GetColor(GameColorThemeSettings colorSetting)
    {
        // Window returns the solid windowSolid, while the two gradient ends have their own values.
        // Example: ButtonDefault returns buttonDefault, and SpinButton logs a warning and returns
        // white.
        switch (colorSetting)
        {
            case GameColorThemeSettings.ButtonDefault:
                return buttonDefault;
            case GameColorThemeSettings.ButtonSecondary:
                return buttonSecondary;
            case GameColorThemeSettings.ButtonImportant:
                return buttonImportant;
            case GameColorThemeSettings.Trough:
                return trough;
            case GameColorThemeSettings.Window:
                return windowSolid;
            case GameColorThemeSettings.WindowGradientTop:
                return windowTop;
            case GameColorThemeSettings.WindowGradientBottom:
                return windowBottom;
            case GameColorThemeSettings.WindowBackground:
                return windowBackground;
            case GameColorThemeSettings.VIP:
                return VIP;
            case GameColorThemeSettings.VIPBackground:
                return VIPBackground;
            case GameColorThemeSettings.VIPWindow:
                return VIPWindow;
            case GameColorThemeSettings.VIPLight:
                return VIPLight;
            case GameColorThemeSettings.ButtonBevelOverlay:
                return buttonBevelOverlay;
            case GameColorThemeSettings.WindowBevelOverlay:
                return windowBevelOverlay;
            case GameColorThemeSettings.PlayerExprienceBar:
                return playerXPFill;
            default:
                Debug.LogWarning("Color not implemented? GameColorThemeSettings." + colorSetting.ToString());
                return Color.white;
        }
    }

    public Color GetTextEffectColor(GameColorThemeSettings colorSetting, bool getEffectColor = false)
    {
        // getEffectColor selects the style's effectColor instead of its color. Window,
        // WindowBackground, VIP and VIPBackground all read titleText here. GetTextColorSetting
        // instead returns subtext for WindowBackground and descriptionText for VIP and
        // VIPBackground.
        switch (colorSetting)
        {
            case GameColorThemeSettings.ButtonDefault:
                return (getEffectColor) ? buttonDefaultText.effectColor : buttonDefaultText.color;
            case GameColorThemeSettings.ButtonSecondary:
                return (getEffectColor) ? buttonSecondaryText.effectColor : buttonSecondaryText.color;
            case GameColorThemeSettings.ButtonImportant:
                return (getEffectColor) ? buttonImportantText.effectColor : buttonImportantText.color;
            case GameColorThemeSettings.Trough:               
                return (getEffectColor) ? descriptionText.effectColor : descriptionText.color;
            case GameColorThemeSettings.Window:
                return (getEffectColor) ? titleText.effectColor : titleText.color;
            case GameColorThemeSettings.WindowBackground:
                return (getEffectColor) ? titleText.effectColor : titleText.color;
            case GameColorThemeSettings.VIP:
                return (getEffectColor) ? titleText.effectColor : titleText.color;
            case GameColorThemeSettings.VIPBackground:
                return (getEffectColor) ? titleText.effectColor : titleText.color;
            case GameColorThemeSettings.TitleText:
                return (getEffectColor) ? titleText.effectColor : titleText.color;
            case GameColorThemeSettings.DescriptionText:
                return (getEffectColor) ? descriptionText.effectColor : descriptionText.color;
            case GameColorThemeSettings.Subtext:
                return (getEffectColor) ? subtext.effectColor : subtext.color;
            default:
                Debug.LogWarning("Text Effect Color not implemented? GameColorThemeSettings." + colorSetting.ToString());
                return Color.white;
        }
    }

    public TextColorSetting GetTextColorSetting(GameColorThemeSettings colorSetting)
    {
        // Returns the stored object, not a copy, so changes made through it reach every later
        // lookup. Unknown values log through Debug.Log and fall back to titleText.
        switch (colorSetting)
        {
            case GameColorThemeSettings.ButtonDefault:
                return buttonDefaultText;
            case GameColorThemeSettings.ButtonSecondary:
                return buttonSecondaryText;
            case GameColorThemeSettings.ButtonImportant:
                return buttonImportantText;
            case GameColorThemeSettings.Trough:
                return descriptionText;
            case GameColorThemeSettings.Window:
                return titleText;
            case GameColorThemeSettings.WindowBackground:
                return subtext;
            case GameColorThemeSettings.VIP:
                return descriptionText;
            case GameColorThemeSettings.VIPBackground:
                return descriptionText;
            case GameColorThemeSettings.TitleText:
                return titleText;
            case GameColorThemeSettings.DescriptionText:
                return descriptionText;
            case GameColorThemeSettings.Subtext:
                return subtext;
            default:
                Debug.Log("Warning: Text setting not implemented for GameColorThemeSettings." + colorSetting.ToString());
                return titleText;
        }
    }

    //--------------------------------------------------
    // Global GameColorTheme functions
    //--------------------------------------------------

    // Returns the color theme for the given game
    public static GameColorTheme LoadGameColorTheme(string gameName)
    {
        // "Umbrella" is replaced with the configured game path name, so it gets the app's own game
        // theme.
        if (gameName == "Umbrella")
        {
            gameName = App.Configuration.appConfig.gamePathName;
        }

        // Writes the shared cache directly, so loading any game's theme also changes what
        // currentGameColorTheme returns. Example: "Foo" loads "ColorTheme_Foo". A null result is
        // stored too, which makes the next currentGameColorTheme access reload.
        _currentGameColorTheme = SlotsResources.Load<GameColorTheme>("ColorTheme_" + gameName, ".asset", true);

        if (_currentGameColorTheme == null)
        {
            Debug.LogWarning("Color theme not found: game/" + gameName + "/ColorTheme_" + gameName);
        }

        return _currentGameColorTheme;
    }

    public static void FlushStatics()
    {
        // The next currentGameColorTheme access reloads from the configured game path.
        _currentGameColorTheme = null;
    }
}
