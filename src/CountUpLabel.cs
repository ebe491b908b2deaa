/*
 * Counts a UILabel up to a target with a per-frame coroutine and formats the value through
 * Game.numberFormatInt between prefix and suffix. SetText waits startDelay, dispatches OnCountUp,
 * then steps startValue (exposed as mStartValue) each frame until it reaches the target. When the
 * object is inactive, SetText writes the final value at once, because coroutines cannot run there.
 * OnDisable stops any count in progress.
 */
using System.Collections;
using UnityEngine;
using Com.Scheduler;

public class CountUpLabel : MonoBehaviour 
{
	[SerializeField] bool countUpOnEnable = true;
	public float countDuration = 2.0f;
	public float startDelay = 0;
	public decimal startValue = 0;
    public decimal targetValue = 0;
    
    public string prefixString = string.Empty;
    public string suffixString = string.Empty;
    public bool disableAfterFinished = false;
    public GoEaseType easeType = GoEaseType.Linear;
	[SerializeField] UILabel uiLabel = null;
	public UILabel UiLabel
	{
		get
		{
			if (null == uiLabel)
			{
				uiLabel = gameObject.GetComponent<UILabel>();
				if (uiLabel == null)
				{
					uiLabel = gameObject.AddComponent<UILabel>();
				}
			}
			return uiLabel;
		}
	}

	public decimal mStartValue { 
        get{
            return startValue;
        }
        set{
            startValue = value;
        }
    }

    public void OnEnable()
    {
        if (countUpOnEnable) 
        {
            SetText(targetValue);
        }
        else 
        {
			UiLabel.text = prefixString + targetValue.ToString(Game.numberFormatInt) + suffixString;
        }
    }

    public void SetText(decimal val)
    {
        if (!gameObject.activeInHierarchy)
        {
            UpdateCoinLabel(val);
            return;
        }
        StopAllCoroutines();

        // When the component is disabled on an active object, no count runs and the label keeps
        // its text.
        if (enabled)
        {
            StartCoroutine(WaitThenCountUp(val));
        }
    }

    public void SetText(decimal target, decimal countFromValue)
    {
        if (!gameObject.activeInHierarchy)
        {
            UpdateCoinLabel(target);
            return;
        }
        StopAllCoroutines();
        UpdateCoinLabel(countFromValue);
        startValue = countFromValue;
        if (enabled)
        {
            StartCoroutine(WaitThenCountUp(target));
        }
    }

    private IEnumerator WaitThenCountUp(decimal val)
    {
        yield return new WaitForSeconds(startDelay);
        StartActualCountUp(val);
    }

    private void StartActualCountUp(decimal targetValue)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(CountUp(targetValue));
        }
        else
        {
            Debug.LogError("Count up label '" + gameObject.name + "' is not active, but was told to start a coroutine");
        }
        // Dispatched even when the count could not start.
        gameObject.DispatchEvent("OnCountUp");
    }

    private IEnumerator CountUp(decimal targetValue)
    {
        // This is a per-second rate that is scaled by deltaTime below. From 0 to 1000 over 2
        // seconds gives 500 per second, about 8 per frame at 60 fps. When the target is at or
        // below the start, the loop is skipped and the value is set directly to the target.
        decimal incrementPerFrame = (targetValue - mStartValue) / (decimal)countDuration;
        while(mStartValue < targetValue)
        {
            mStartValue += incrementPerFrame * (decimal)Time.deltaTime;
            UpdateCoinLabel(mStartValue);
            yield return null;
        }
        // The last step usually overshoots, so the value and the text snap to the exact target.
        mStartValue = targetValue;
        UpdateCoinLabel(targetValue);
    }

    private void UpdateCoinLabel(decimal value)
    {
		UiLabel.text = prefixString + value.ToString(Game.numberFormatInt) + suffixString;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
