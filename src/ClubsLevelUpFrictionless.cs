/*
 * Level-up toast variant that shows club points instead of credits, and only when FeatureLocker
 * reports the CLUBS feature as present and unlocked.
 */
using UnityEngine;
using DataExtensionMethods;
using Zynga.Zdk;
using Middleware;

public class ClubsLevelUpFrictionless : LevelupFrictionless 
{	
	/// <summary>
	/// Hides the slider when the feature check fails; otherwise it contributes the level-up club
	/// points and shows them as the amount.
	/// </summary>
	protected override void SetUp() 
	{ 
		if(!FeatureLocker.FeatureExists("CLUBS") || !FeatureLocker.IsFeatureUnlocked("CLUBS", 12))
		{
			NGUITools.SetActive(this.tweenPos.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(this.tweenPos.gameObject, true);

			ClubManager.contribute(ClubManager.ClubPointsEarned_LevelUp, ContributionCondition.LEVEL_UP);

			rewardAmount = (decimal)ClubManager.ClubPointsEarned_LevelUp;
			this.amountLabel.text = "+" + rewardAmount.ToString(Game.numberFormatInt);
		}
	}
                      
	protected override void PlayCompleteAnimation() 
	{ 
		this.SlideOut();
		
		StartCoroutine(this.CountUp(rewardAmount));
	}
	
	/// <summary>
	/// Left empty so the base OnDisable grants no credits, because the club points were already
	/// contributed in SetUp.
	/// </summary>
	protected override void RewardPlayer()
	{ }
}
