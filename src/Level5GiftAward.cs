/*
 * Shows a "+amount" credit gift label and hides itself for players above level 5 unless
 * allowAtAnyLevel is set, while OnFinished adds the credits, saves, refreshes credit displays and
 * hides the object.
 */
using UnityEngine;

public class Level5GiftAward : MonoBehaviour
{	
	public UILabel awardLabel;
	
	public bool freeEgg = false;
	public bool allowAtAnyLevel = false;
	public int awardLevel = 5;
	
	/// <summary>
	/// Start replaces this with Economy.level5GiftAmount, so the literal holds only before Start
	/// runs.
	/// </summary>
	decimal awardAmount = 2000M;
	
	public void Start()
	{
        awardAmount = Economy.level5GiftAmount;
		if (App.Player.level > 5 && !allowAtAnyLevel)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}
		awardLabel.text = "+" + awardAmount.ToString(Game.numberFormatInt);
	}
	
	public void OnFinished()
	{
		App.Player.AddCredits(awardAmount);
		App.Player.SaveState();
		PlayerScore.Instance.UpdateCreditsDisplays(true, 0.01f);
		NGUITools.SetActive(gameObject, false);
	}
}
