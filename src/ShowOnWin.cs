/*
 * Listens for OnSpinEnded and, when the last spin paid credits, makes the target visible. It does
 * this by setting widget or panel alpha, by tweening alpha, or by activating the object, depending
 * on showType. Awake defaults target to this transform, registers for the notification, and for
 * the alpha modes finds a UIPanel or UIWidget on the target. Subclasses override Show to decide
 * visibility themselves.
 */
using UnityEngine;





public class ShowOnWin : MonoBehaviour
{
    [Tooltip("Target object to hide or show, if null it will hide show however this will only work with the alpha based show types")]
    public Transform target;

    public enum ShowType
    {
        ShowByAlpha,
        ShowByActive,
        ShowByFadeAlpha,
    }

    public ShowType showType;

    UIWidget widget;
    UIPanel panel;

    public float fadeTime = 1f;
    float originalAlpha = 1f;



    protected void Awake()
    {
       
        if (!target)
        {
            target = transform;
        }

        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        if (showType == ShowType.ShowByActive)
        {

            // Activation mode needs no alpha holder, so the panel and widget lookup is skipped.
            return;
        }

        // A panel is preferred. The widget is only looked up when there is no panel, so at most
        // one of the two is set.
        panel = target.gameObject.GetComponent<UIPanel>();
        if (panel)
        {
            originalAlpha = panel.alpha;
        }
        else
        {
            widget = target.gameObject.GetComponent(typeof(UIWidget))as UIWidget;
            if (widget)
            {
                originalAlpha = widget.alpha;
            }
            else
            {
                Debug.LogError("Didn't find panel or widget", this.gameObject);
            }
        }
    }

    protected void OnSpinEnded()
    {
        // A payout of zero or less leaves visibility as it is.
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout > 0)
        {
            Show();
        }
    }

    protected void Hide()
    {

        SetVisible(false);
    }

    protected virtual void Show()
    {
        SetVisible(true);
    }

    protected void SetVisible(bool state)
    {
        float newAlpha = 0f;
        if (state)
        {
            newAlpha = 1f;
        }

        if (showType == ShowType.ShowByAlpha)
        {

            if (widget)
            {
                widget.alpha = newAlpha;
            }

            else
            {
                if (panel)
                {
                    panel.alpha = newAlpha;

                }
            }
        }

        else if (showType == ShowType.ShowByFadeAlpha)
        {
            // The tween acts on this component's own GameObject, not on target, over fadeTime
            // seconds.
            TweenAlpha.Begin(gameObject, fadeTime, newAlpha);
        }
        else if (showType == ShowType.ShowByActive)
        {
            NGUITools.SetActive(target.gameObject, state);
        }
    }
}
