/*
 * Level-up popup that is shown through the window manager queue and filled by SetInfo. On each
 * enable it shakes, waits out the black bar tween, and plays the level-up sound after 0.35
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class LevelUpEffect : MonoBehaviour 
{
	public UILabel oldLevel;
	public UILabel newLevel;
	public UILabel reward;
	
	public shake shaker;
	public TweenAlpha blackBar;

	void OnEnable()
	{
		StartCoroutine(DoEffect());
		// Cancelling first drops a sound still pending from an earlier enable, so only one plays.
		CancelInvoke();
		Invoke("PlaySound", 0.35f);
	}

    public void ShowLevelUp()
    {
	   WindowsManager.Instance.AddToQueue(this.gameObject);
    }

	public void CloseWindow()
	{
		NGUITools.SetActive(gameObject, false);
	}

	public void SetInfo(int oldLvl, int newLvl, int rewardAmount)
	{
		// oldLevel is optional, but newLevel and reward must be assigned.
		if(null != oldLevel)
			oldLevel.text = oldLvl.ToString();

		newLevel.text = newLvl.ToString();
		reward.text = "+" + rewardAmount.ToString();
	}

	public IEnumerator DoEffect()
	{
        if(shaker != null)
		    shaker.Shake();

        if(null != blackBar)
        {
		    yield return new WaitForSeconds(blackBar.duration + blackBar.delay);
        }
        
	}

	void PlaySound()
	{
		Debug.Log("PlaySound");
		MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.rewards.levelUp, "UI", false);
	}
}
