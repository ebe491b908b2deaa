/*
 * Builds the daily-goals toast banner from a notification, choosing one of three layouts: a
 * completed tier, a completed single goal, or all goals done. Tier and goal banners first
 * re-anchor the coin fly point to the scene's credits stat view, then switch between the tier and
 * goal UI groups. A completed tier shows its total reward. After 1.2 seconds that label ticks down
 * to zero, coin particles play if the stat view is active, and PlayerScore is asked to add
 * credits.
 */
using UnityEngine;

public class DailyGoalsBannerToast : MonoBehaviour {
	private enum BannerType{None, Goal, Tier, AchievementTask}

	[SerializeField] private UILabel indexLabel;
	[SerializeField] private UILabel descriptionLabel;
	[SerializeField] private UISprite tierIcon;
	[SerializeField] private GameObject tickObj;	

	[SerializeField] private GameObject uncompleteTierUI;

	[SerializeField] private GameObject completeTierUI;
	[SerializeField] private UILabel completeTierDescLabel;
	[SerializeField] private TickUpLabel completeTierRewardLabel;
	[SerializeField] private GameObject rewardGroup;
	[SerializeField] private GameObject allTiersCompleteTick;
	[SerializeField] private GameObject completeAllTierUI;
	[SerializeField] private WorldToScreenSpaceAnchor worldToScreenSpaceAnchor;
	private CurrencyStatView currencyStatView;

	private BannerType currentBanner;
	private string tabIconName = "{0}_medal";
	private GoalInfo nextInfo;
	private DailyGoalTierManager.DailyGoalTier giveRewardTier;

	[SerializeField] private ParticleSystem rewardCoinParticles;
	/// <summary>
	/// Finds and caches the CurrencyStatView on the object tagged PlayerCreditsStatView. The search
	/// is retried while nothing is cached, and the property returns null when no such view exists.
	/// </summary>
	private CurrencyStatView CurrentSceneStatView
	{
		get
		{
			if(null == currencyStatView)
			{
				GameObject go = GameObject.FindGameObjectWithTag("PlayerCreditsStatView");
				if(go != null)
					currencyStatView = go.GetComponent<CurrencyStatView>();
			}
			
			if(null == currencyStatView)
				return null;
			
			return currencyStatView;
		}
	}
	private void SetAnchorPoint(bool researchPoint)
	{
		// Passing true drops the cached view and camera, so the lookup below searches the current
		// scene again.
		if (researchPoint)
		{
			currencyStatView = null;
			worldToScreenSpaceAnchor.worldCamera = null;
		}
		if (null == CurrentSceneStatView)
			return;

		worldToScreenSpaceAnchor.anchorTo = CurrentSceneStatView.coinsFlyPos;
		worldToScreenSpaceAnchor.Anchor();
	}

	private void SetupBannerStyle(BannerType bannerType, DailyGoalTierManager.DailyGoalTier completedTier = DailyGoalTierManager.DailyGoalTier.BRONZE){
		var tierGroup = bannerType == BannerType.Tier;
		uncompleteTierUI.SetActive(!tierGroup);
		completeTierUI.SetActive(tierGroup);
		allTiersCompleteTick.SetActive(false);
		// The sprite name comes from tabIconName, e.g. SILVER gives silver_medal.
		if(tierGroup) tierIcon.spriteName = string.Format(tabIconName, completedTier.ToString().ToLower());
		currentBanner = bannerType;
	}

	private void SetData(DailyGoalsUIManager.GoalInfoPair gip) { SetData(gip.goal, gip.index); }
	private void SetData(GoalInfo info, int index){
		// The shown number is index modulo NUM_OF_TIERS plus one, and the tier is index divided by
		// NUM_TIERS_IN_GROUP, both using DailyGoalsManager constants.
		indexLabel.text = ((index % DailyGoalsManager.NUM_OF_TIERS)+1).ToString()+".";
		descriptionLabel.text = info.description;
		var tier = (DailyGoalTierManager.DailyGoalTier)(index/DailyGoalsManager.NUM_TIERS_IN_GROUP);
		tierIcon.spriteName = string.Format(tabIconName, tier.ToString().ToLower());
		GoalComplete(info.completed);
		// Only an unfinished goal is remembered as nextInfo.
		if(!info.completed) nextInfo = info;
	}

	private void SetCompletedLabel(DailyGoalTierManager.DailyGoalTier tier) {
		SetActiveRewardGroup(true);
		giveRewardTier = tier;
		completeTierDescLabel.text = string.Format(Localization.Localize("goal_tier_completed_upper", "{0} TIER COMPLETED"), Localization.Localize(DailyGoalTierManager.GetTierLocalizationKey(tier), tier.ToString().ToUpper()));
		completeTierRewardLabel.SetText(DailyGoalsManager.Instance.TotalReward((int)tier), "##,##");		
		// The delayed call is made by method name, so renaming DelayCollectReward breaks it
		// silently.
		Invoke("DelayCollectReward", 1.2f);
	}  

	private void DelayCollectReward(){
		completeTierRewardLabel.TickTo(0, "#,##0", TickUpLabel.TickOptions.TickDownOnly);
		
		// The cached field is read after the property, which has already filled it whenever a view
		// exists.
		if(null != CurrentSceneStatView && currencyStatView.gameObject.activeSelf)
		{
			rewardCoinParticles.Play();
		}
		if (null != PlayerScore.Instance)
		{
			PlayerScore.Instance.AddCredits(0, 0.5f, false, true);
		}
	}

	private void SetActiveRewardGroup(bool isActive){
		NGUITools.SetActive(rewardGroup, isActive);
	}
	
	private void GoalComplete(bool complete){
		tickObj.SetActive(complete);
	}

	private void ShowCompletedTierPopup(DailyGoalTierManager.DailyGoalTier item) {
		SetAnchorPoint(true);
		SetupBannerStyle(BannerType.Tier, item);
		DailyGoalsUIManager.Instance.AddCompleteGroup(item);
		SetCompletedLabel(item);
	}

	private void ShowCompletedGoalPopup(DailyGoalsUIManager.GoalInfoPair item){
		SetAnchorPoint(true);
		SetupBannerStyle(BannerType.Goal);
		var data = item;
		// When the pair or its goal is missing, the method returns after the Goal style is
		// applied, and the labels keep their previous content.
		if(null == data || null == data.goal){ return; }
		SetData(data);
	}

	private void ShowCompletedAllDailyGoalsPopup(){
		allTiersCompleteTick.SetActive(true);
		completeAllTierUI.SetActive(true);
		tierIcon.gameObject.SetActive(false);
	}

	public void Setup(Notification n){
		// Keys are checked in the order tier, goal, complete. The tier string must name a
		// DailyGoalTier member, or Enum.Parse throws.
		if(n.data.ContainsKey("tier")) ShowCompletedTierPopup((DailyGoalTierManager.DailyGoalTier)System.Enum.Parse(typeof(DailyGoalTierManager.DailyGoalTier), n.data["tier"].ToString()));
		else if(n.data.ContainsKey("goal")) ShowCompletedGoalPopup(n.data["goal"] as DailyGoalsUIManager.GoalInfoPair);
		else if(n.data.ContainsKey("complete")) ShowCompletedAllDailyGoalsPopup();
	}
}
