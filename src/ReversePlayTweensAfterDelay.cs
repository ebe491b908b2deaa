/*
 * On each enable, plays every tween in tweenGroupId forward from the start. After delay it
 * reverses them. If disableWhenFinished is set, it then deactivates objectToDisable once the
 * longest reversed tween should be done. A click, when disableWhenClicked is set, skips the wait
 * and reverses at once.
 */
using UnityEngine;

public class ReversePlayTweensAfterDelay : MonoBehaviour
{
	public float delay = 1.5f;
	private UITweener tweener;
	private UITweener[] tweeners;
	public bool disableWhenFinished = true;
	public bool disableWhenClicked = true;
	public int tweenGroupId;
    public bool clearCallWhenFinished;
    [SerializeField]
    [Tooltip("If null, this is gameObject")]
    private GameObject objectToDisable;
    
    void Awake()
    {
		tweener = gameObject.GetComponent<UITweener>();
		// Called without the includeInactive flag, so tweens on children that are inactive at
		// Awake are not collected.
		tweeners = gameObject.GetComponentsInChildren<UITweener>();

        if (null == objectToDisable)
        {
            objectToDisable = gameObject;
        }
    }

    void DisableSelf()
    {
		NGUITools.SetActive(objectToDisable, false);
    }
	
	void OnEnable()
	{
		Reset();
		CancelInvoke();
    	Invoke("ReverseNow", delay);
	}

  void ReverseNow()
  {
  		float longestDuration = 0.0f;
  		if(tweener != null && tweener.tweenGroup == tweenGroupId)
  		{
			tweener.Play(false);
			// Delay plus duration gives when a tween ends. Delays of 0 and 0.2 with durations of
			// 0.5 each give 0.7 seconds before disabling.
			if(tweener.delay + tweener.duration > longestDuration)
			{
				longestDuration = tweener.delay + tweener.duration;
			}
      }
      
      if(tweeners.Length > 0)
      {
		  foreach(UITweener tweenerInside in tweeners)
		  {
		  		if(tweenerInside.tweenGroup == tweenGroupId)
		  		{
					tweenerInside.Play(false);
					if(tweenerInside.delay + tweenerInside.duration > longestDuration)
					{
						longestDuration = tweenerInside.delay + tweenerInside.duration;
					}
				}
		  }
	  }
	  
	  if(disableWhenFinished)
	  {
		Invoke("DisableSelf", longestDuration);
	  }
  }
	
  void OnClick()
  {
    if(disableWhenClicked)
    {
      // Cancels the pending ReverseNow so the reverse does not run a second time after the click.
      CancelInvoke();
      ReverseNow();
    }
  }
	
  //Helper method to Reset tweens
  void Reset()
  {
    if(tweener != null)
    {
      ResetTweener(tweener);
    }

    if(tweeners.Length > 0)
    {
      foreach(UITweener tweenerInside in tweeners)
      {
        if(tweenerInside != null)
        {
          ResetTweener(tweenerInside);
        }
      }
    }
  }

  //Helper method to Reset tweener play forward
  void ResetTweener(UITweener tweener)
  {
    if(tweener.tweenGroup == tweenGroupId)
    {
      if(clearCallWhenFinished)
      {
        // Clearing the callback stops the forward replay from calling the old finished handler.
        tweener.callWhenFinished = string.Empty;
        tweener.eventReceiver = null;
      }
      tweener.Play(true);
    }
  }
}
