/*
 * Fades the object's widget and/or panel from alpha 0 to fadeToAlpha over fadeTime each time it is
 * enabled, either at once or after delay. With runOnce set, enables after the first fade started
 * do nothing.
 */
using UnityEngine;

/// <summary>  
/// Fades the object in when it is activated.  
/// </summary>  
public class FadeInOnActivate : MonoBehaviour {
    public float delay;
    private bool ranAlready;
    public bool runOnce;
    public float fadeTime = 1f;
    public float fadeToAlpha = 1f;

    private UIWidget widget;
    private UIPanel panel;

    private void Awake() {
        widget = gameObject.GetComponent<UIWidget>();
        panel = gameObject.GetComponent<UIPanel>();
    }

    private void OnEnable() {
        // ranAlready is set only when FadeIt runs, so an object disabled before its delayed fade
        // fires can still fade on a later enable.
        if (runOnce && ranAlready == true) return;
        if (delay == 0) {
            FadeIt();
        } else {
            // Clears any earlier pending FadeIt so quick re-enables do not stack fades.
            CancelInvoke();
            Invoke("FadeIt", delay);
        }
    }

    private void FadeIt() {
        ranAlready = true;
        if (widget != null) widget.alpha = 0;
        if (panel != null) panel.alpha = 0;
        TweenAlpha.Begin(gameObject, fadeTime, fadeToAlpha);
    }
}
