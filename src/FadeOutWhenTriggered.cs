using UnityEngine;

/// <summary>  
/// Fades the object out when triggered.  
/// </summary>  
public class FadeOutWhenTriggered : MonoBehaviour {
    public float fadeTime = 1f;
    public float fadeToAlpha;  
    public bool disableWhenComplete = true;
    public bool onlyRunOnce;
    public float delay;
    public bool autoFadeOutOnActivate;
    public bool fadeOutThenFadeBackIn;
    public bool destroyAlphaTweenOnFinish;

    private TweenAlpha tweenAlpha;
    private bool ranAlready;

    /// <summary>
    /// With autoFadeOutOnActivate set, the fade starts whenever the object becomes active.
    /// </summary>
    private void OnEnable() {
        if (autoFadeOutOnActivate) FadeOut();
    }

    /// <summary>  
    /// Fades the game object out, after the delay if one is set.  
    /// </summary>  
    public void FadeOut() {
        if (onlyRunOnce && ranAlready) {
            return;
        }

        if (delay == 0)
            FadeOutNow();
        else {
            // Replaces an earlier pending delayed fade instead of adding a second one.
            CancelInvoke();
            Invoke("FadeOutNow", delay);
        }
    }

    /// <summary>
    /// Clears the run-once guard and fades again, so this ignores onlyRunOnce.
    /// </summary>
    public void Reset() {
        ranAlready = false;
        FadeOut();
    }

    public void FadeOutNow() {
        if (!gameObject.activeSelf) // rapid-fire clicking past windows will cause this code to fail as the window being FadedOut
            return;                 // will not be active, bailing if the window is not active
        
        ranAlready = true;
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        if (widget != null) widget.alpha = 1f;
        tweenAlpha = TweenAlpha.Begin(gameObject, fadeTime, fadeToAlpha);
        // Hide is wired as the tween's finish callback only when something must happen after the
        // fade.
        if (disableWhenComplete || fadeOutThenFadeBackIn) {
            tweenAlpha.callWhenFinished = "Hide";
            tweenAlpha.eventReceiver = gameObject;
        }
    }

    /// <summary>
    /// disableWhenComplete takes priority; fade-back-in runs only when disabling is off.
    /// </summary>
    private void Hide() {
        if (disableWhenComplete)
            // disable the window instead of racing to the setting state before it can be reset
            NGUITools.SetActive(gameObject, false);
        else if (fadeOutThenFadeBackIn) {
            FadeIn();
        }

        if (destroyAlphaTweenOnFinish) {
            Destroy(tweenAlpha);
        }
    }

    /// <summary>
    /// Fades back to full alpha and clears the finish callback so Hide is not called again in a
    /// loop.
    /// </summary>
    private void FadeIn() {
        if (disableWhenComplete || fadeOutThenFadeBackIn) {
            tweenAlpha = TweenAlpha.Begin(gameObject, fadeTime, 1f);
            tweenAlpha.callWhenFinished = "";
        }
    }

    private void CancelFadeOut() {
        CancelInvoke();
    }
}
