/*
 * Shared hide-and-show logic for derived components. Awake caches the widget and panel, and Hide
 * or Show then set alpha directly, tween it, or set the active state, per hideType. Overrides of
 * Awake must call the base version, or the alpha modes find no widget or panel.
 */
using UnityEngine;

public class HideOrFadeBase : MonoBehaviour
{
    public enum HideType
    {
        HideByAlpha,
        HideByActive,
        HideByFadeAlpha
    }

    public HideType hideType = HideType.HideByAlpha;
    public float delay = 0f;

    UIWidget widget;
    UIPanel panel;
    public float fadeTime = 1f; // fade alpha only	
    float originalAlpha = 1f;

    protected virtual void Awake()
    {
        widget = gameObject.GetComponent(typeof(UIWidget)) as UIWidget;
        if (widget)
        {
            originalAlpha = widget.alpha;
        }

        panel = gameObject.GetComponent<UIPanel>();
        if (panel)
        {
            originalAlpha = panel.alpha;
        }
    }

    protected virtual void Hide()
    {
        SetVisible(false);
    }

    protected virtual void Show()
    {        
        SetVisible(true);
    }

    /// <summary>
    /// Showing means alpha 1. With HideByAlpha a widget is used before a panel, and an object with
    /// neither is left unchanged.
    /// </summary>
    private void SetVisible(bool state)
    {
        float alpha = 0f;
        if (state)
        {
            alpha = 1f;
        }

        if (hideType == HideType.HideByAlpha)
        {
            if (widget)
            {
                widget.alpha = alpha;
            }
            else
            {
                if (panel)
                {
                    panel.alpha = alpha;
                }
            }
        }
        else if (hideType == HideType.HideByFadeAlpha)
        {
            TweenAlpha.Begin(gameObject, fadeTime, alpha);
        }
        else if (hideType == HideType.HideByActive)
        {
            NGUITools.SetActive(gameObject, state);
        }
    }
}
