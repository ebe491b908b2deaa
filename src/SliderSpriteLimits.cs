/*
 * Stretches a sprite along the slider's axis so its scale follows the slider value, mapped
 * linearly into a min to max range. Awake subscribes to value changes and, when
 * applyOnlyOnSpecificGames is set, picks the per-game settings entry whose name list contains the
 * current game. Otherwise, or when no entry matches, the default limits apply. OnDestroy removes
 * the subscription.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class SliderSpriteLimits : MonoBehaviour
{
    public UISprite sprite;
    UISlider slider;
    public bool applyOnlyOnSpecificGames;
    
    [Header("Note: X/Y = Min/Max")]
    public Vector2 limits = new Vector2(0.0f, 1.0f);
    [System.Serializable]
    public class SpecificGameSettings
    {
        public Vector2 limits = new Vector2(0.0f, 1.0f);
        public GlobalGameNames.GameNames[] gameNames = new GlobalGameNames.GameNames[0];
    }
    public SpecificGameSettings[] specificSettings;

    /// <summary>
    /// -1 means no per-game entry matched and the default limits apply.
    /// </summary>
    int gameSpecific = -1;

    void Awake()
    {
        slider = GetComponent<UISlider>();
        slider.onValueChange += OnSliderValueChange;

        if (applyOnlyOnSpecificGames)
        {
            if (specificSettings != null)
            {
                for (int i = 0; i < specificSettings.Length; i++)
                {
                    for (int j = 0; j < specificSettings[i].gameNames.Length; j++)
                    {
                        // The loop does not stop at a match, so if several entries list the
                        // current game the last one wins.
                        if (specificSettings[i].gameNames[j] == SlotsApp.game)
                        {
                            gameSpecific = i;
                        }
                    }
                }
            }
        }
    }

    float SpriteLengthFromPercent(float p)
    {
        if (applyOnlyOnSpecificGames)
        {
            if (gameSpecific > -1)
            {
                return (p) * (specificSettings[gameSpecific].limits.y - specificSettings[gameSpecific].limits.x) +
                    specificSettings[gameSpecific].limits.x;
            }
        }
        // Linear map from slider value to scale: with limits (0.2, 1.0), a value of 0.5 gives 0.5
        // × 0.8 + 0.2 = 0.6.
        return (p) * (limits.y - limits.x) + limits.x;
    }

    float PercentFromSpriteLength(float s)
    {
        if (applyOnlyOnSpecificGames)
        {
            if (gameSpecific > -1)
            {
                return (s - specificSettings[gameSpecific].limits.x) / 
                    (specificSettings[gameSpecific].limits.y - specificSettings[gameSpecific].limits.x);
            }
        }
        return (s - limits.x) / (limits.y - limits.x);
    }

    void OnSliderValueChange(float p)
    {
        Vector3 pScale = sprite.transform.localScale;
        // Horizontal sliders set the x scale and any other direction sets y; the other axis keeps
        // its current scale.
        pScale.x = slider.direction == UISlider.Direction.Horizontal ? SpriteLengthFromPercent(p) : pScale.x;
        pScale.y = slider.direction != UISlider.Direction.Horizontal ? SpriteLengthFromPercent(p) : pScale.y;
        sprite.transform.localScale = pScale;
    }

    void OnDestroy()
    {
        slider.onValueChange -= OnSliderValueChange;
    }
}
