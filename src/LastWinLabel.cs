/*
 * Shows the last win amount on a label that starts invisible. UpdateLastWin with a positive value
 * restarts a coroutine that waits half a second and then writes prefix, value and suffix in the
 * highlight color. Outside classics mode the color then tweens back to normal over five seconds.
 * With fadeAfterDuration the label fades to zero alpha afterwards. A zero or negative value stops
 * the routine, resets the tween and hides the label.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UILabel))]
public class LastWinLabel : MonoBehaviour
{
    [SerializeField]
    private UILabel lastWinLabel = null;

    [SerializeField]
    private bool fadeAfterDuration = false;
    [SerializeField]
    private float duration = 1.0f;

    public Color winFontHighlightColor = new Color(1.0f, 0.8f, 0.3f);
    private Color winFontNormalColor = new Color(0.5f, 0.6f, 1.0f);


    private TweenColor tweenColor;
    private bool isFading = false;
    private IEnumerator lastWinRoutine;

    [SerializeField]
    private bool isThisClassics = false;

	void Awake()
    {
        if(this.lastWinLabel == null)
        {
            this.lastWinLabel = gameObject.GetComponent<UILabel>();
        }
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
    }

    void Start()
    {
        this.lastWinLabel.alpha = 0.0f;
    }

    public void UpdateLastWinText(string text, Color color)
    {
        // Stops any running color tween so it cannot overwrite the color set here.
        if (this.tweenColor)
        {
            this.tweenColor.enabled = false;
        }

        this.lastWinLabel.color = color;
        this.lastWinLabel.text = text;
        this.lastWinLabel.alpha = 1.0f;
    }

    public void UpdateLastWin(decimal val, string prefix = "", string suffix = "")
    {
        if (val > 0)
        {
            // Unity cannot start a coroutine on an inactive object, so a positive value is ignored
            // there and the label keeps its previous text.
            if (this.gameObject.activeInHierarchy)
            {
                // Only one pending update runs at a time: the previous routine is stopped, so a
                // quick second win replaces the first.
                if (this.lastWinRoutine != null)
                {
                    StopCoroutine(this.lastWinRoutine);
                }
                this.lastWinRoutine = UpdateLastWinDelayed(val, prefix, suffix);
                StartCoroutine(this.lastWinRoutine);
            }
        }
        else
        {
            if (this.lastWinRoutine != null)
            {
                StopCoroutine(this.lastWinRoutine);
                this.lastWinRoutine = null;
            }
            if (this.tweenColor)
            {
                this.tweenColor.Reset();
                this.tweenColor.enabled = false;
            }
            this.lastWinLabel.alpha = 0.0f;
        }
    }

    IEnumerator UpdateLastWinDelayed(decimal val, string prefix, string suffix)
    {
        yield return new WaitForSeconds(0.5f);
        string lastWinString = prefix + val.ToString(Game.numberFormatInt) + suffix;
        this.lastWinLabel.text = lastWinString;
        this.lastWinLabel.color = winFontHighlightColor;

        if (!isThisClassics)
        {
            tweenColor = TweenColor.Begin(this.lastWinLabel.gameObject, 5.0f, winFontNormalColor);
            tweenColor.delay = 0.1f;
            tweenColor.method = UITweener.Method.EaseOut;
            tweenColor.ignoreTimeScale = false;
        }

        if (fadeAfterDuration)
        {
            yield return new WaitForSeconds(duration);
            yield return StartCoroutine(AlphaFade());
        }
    }

    IEnumerator AlphaFade()
    {
        // The highlight tween is disabled, so the fade starts from the label's current color,
        // keeps its RGB, and tweens only alpha to 0.
        if (this.tweenColor != null)
        {
            this.tweenColor.enabled = false;
        }

        this.lastWinLabel.alpha = 1.0f;
        this.tweenColor = TweenColor.Begin(this.lastWinLabel.gameObject, 0.8f,
                    new Color(this.lastWinLabel.color.r, this.lastWinLabel.color.g, this.lastWinLabel.color.b, 0.0f));
        // Waits longer before fading during autospin, 1.2 s instead of 0.5 s. The coroutine then
        // waits that delay plus the 0.8 s duration while isFading is true.
        this.tweenColor.delay = MonoSingletonSelfGenerating<SlotsEngine>.Instance.HasState(SlotsEngine.State.AUTOSPIN) ? 1.2f : 0.5f;
        this.tweenColor.ignoreTimeScale = false;

        this.isFading = true;
        yield return new WaitForSeconds(this.tweenColor.delay + this.tweenColor.duration);
        this.isFading = false;
    }

    private void OnSpinStarted()
    {
        if (this.lastWinLabel.alpha > 0.0f)
        {
            return;
        }
    }
}
