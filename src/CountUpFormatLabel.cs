/*
 * Animates a UILabel from a running value up to a target, writing the prefix, the value formatted
 * with formatString, and the suffix on each step. SetText waits startDelay in a coroutine, then a
 * tween moves the float mStartValue toward the target. The tween's onUpdate rewrites the label and
 * its onComplete writes the exact target. The two-argument SetText first cancels pending delays
 * and tweens and resets the running value, so the count restarts from the value it is given.
 */
using System.Collections;
using UnityEngine;
using Com.Scheduler;

public class CountUpFormatLabel : MonoBehaviour 
{
	[SerializeField]
	bool countUpOnEnable = true;
	public float countDuration = 2.0f;
	public float startDelay = 0;
	public decimal startValue = 0;
	public decimal targetValue = 0;
	
	public string prefixString = string.Empty;
	public string formatString = string.Empty;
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
	#region MECanim
	/// <summary>
	/// This is the running value the tween moves. The tween addresses it by the name string
	/// "mStartValue", so the property name and that string must stay in step.
	/// </summary>
	public float mStartValue { get; set; }
	
	private IEnumerator waitSetText(decimal val)
    {
        yield return new WaitForSeconds(startDelay);
        LabelScoreCounter(val);
    } 
    
    /// <summary>
    /// Does not cancel earlier delays or tweens, so repeated calls can overlap.
    /// </summary>
    public void SetText(decimal val)
    {
        StartCoroutine(waitSetText(val));
    }

    public void SetText(decimal target, decimal newStartValue)
    {
        StopAllCoroutines();
        Go.killAllTweensWithTarget(this);
        UpdateCoinLabel(newStartValue);
        startValue = newStartValue;
        mStartValue = (float)newStartValue;
        StartCoroutine(waitSetText(target));
    }
	
	private void UpdateCoinLabel(decimal value)
	{
		UiLabel.text = prefixString + value.ToString(formatString) + suffixString;
	}
		
	private void LabelScoreCounter(decimal targetValue)
	{
		GoTweenConfig config = new GoTweenConfig()
		.floatProp("mStartValue", (float)targetValue, false)
		.setEaseType(easeType)
		.onUpdate(animUpdate => 
		{
		    UpdateCoinLabel((decimal)mStartValue);
		})
		.onComplete(animComplete =>
		{
            // Writes the decimal target rather than the float running value, so the final text
            // carries no float rounding.
            UpdateCoinLabel(targetValue);
		});
		
		Go.to(this, countDuration, config);
	}
	
	#endregion
	
	public void OnEnable()
    {
        if (countUpOnEnable) 
        {
            SetText(targetValue);
        }
        else 
        {
			UiLabel.text = prefixString + targetValue.ToString(formatString) + suffixString;
        }
    }
}
