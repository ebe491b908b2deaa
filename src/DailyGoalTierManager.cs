/*
 * Builds the tiered daily goals panel: one tab per tier and a shared grid of goal rows that is
 * refilled with the selected tier's goals. AddGoalTabs is the entry point and is called per tier.
 * Selection and tick updates take effect only once all NUM_OF_GROUPS tabs exist. Tab clicks arrive
 * as the "SelectTierTab" notification carrying the tier name, and SelectTab then refreshes the
 * rows, the prize and complete groups, and the reward label.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DailyGoalTierManager : MonoBehaviour
{
	public enum DailyGoalTier
	{
		BRONZE,
		SILVER,
		GOLD
	}

	[SerializeField] GameObject dailyGoalsTabPrefab;
	[SerializeField] GameObject dailyGoalsDescPrefab;
	[SerializeField] GameObject prizeGroup;
	[SerializeField] GameObject completeGroup;
	[SerializeField] UIGrid tabsGrid;
	[SerializeField] UIGrid goalsGrid;
	[SerializeField] UILabel rewardLabel;

	// tier label colors
	[SerializeField] Color bronzeLabelColor;
	[SerializeField] Color silverLabelColor;
	[SerializeField] Color goldLabelColor;

	DailyGoalTier currTabSelected;
	List<DailyGoalDescription> tierGoalsDesc = new List<DailyGoalDescription>();
	/// <summary>
	/// Goal count per tier, recorded by the first AddGoalTabs call for that tier and used to size
	/// the rows and compute goal indexes.
	/// </summary>
	Dictionary<DailyGoalTier, int> numOfGoalsInTiers = new Dictionary<DailyGoalTier, int>();

	Dictionary<DailyGoalTier, DailyGoalTierTab> tiersTab = new Dictionary<DailyGoalTier, DailyGoalTierTab>();

	// Returns the localization key for the tabs.
	public static string GetTierLocalizationKey(int tier)
	{
		// An int outside the enum's range falls to default and returns an empty key.
		switch ((DailyGoalTier)tier)
		{
			case DailyGoalTier.BRONZE:
				return "goal_bronze_upper";
			case DailyGoalTier.SILVER:
				return "goal_silver_upper";
			case DailyGoalTier.GOLD:
				return "goal_gold_upper";
			default:
				return string.Empty;
		}

	}

	public static string GetTierLocalizationKey(DailyGoalTier tier)
	{
		switch (tier)
		{
			case DailyGoalTier.BRONZE:
				return "goal_bronze_upper";
			case DailyGoalTier.SILVER:
				return "goal_silver_upper";
			case DailyGoalTier.GOLD:
				return "goal_gold_upper";
			default:
				return string.Empty;
		}
	}

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "SelectTierTab");
	}

	private void OnEnable()
	{
		// Skipped before any tab exists, since RefreshTabs reads tiersTab.
		if (tiersTab.Count > 0)
		{
			// for updating localization key on focus change
			RefreshTabs();
		}
	}
	
	public void AddGoalTabs(DailyGoalTier tier, int numOfGoals)
	{

		// A repeated call for a known tier skips creation and only refreshes, and its numOfGoals
		// is ignored.
		if (!tiersTab.ContainsKey(tier))
		{
			GameObject tierTabObj = NGUITools.AddChild(tabsGrid.gameObject, dailyGoalsTabPrefab);
			DailyGoalTierTab goalTierTab = tierTabObj.GetComponent<DailyGoalTierTab>();
			
			// The tab starts selected if it matches the current selection, which begins as BRONZE.
			// Only the gold tab is set up as most behind.
			goalTierTab.SetupTab(currTabSelected==tier, false, GetTierLocalizationKey(tier), tier.ToString().ToUpper(), GetTierLabelColor(tier), tier==DailyGoalTier.GOLD);
	
			tiersTab.Add(tier, goalTierTab);
	
			if (!numOfGoalsInTiers.ContainsKey(tier))
			{
				numOfGoalsInTiers.Add(tier, numOfGoals);
			}
			
			// Appends the tier number as two digits, so SILVER adds "01".
			tierTabObj.name += ((int)tier).ToString("00");
		}	
		RefreshGoals(tier);
		
		tabsGrid.Reposition();
		// Selection runs before RefreshTabs, so RefreshTabs then sets the complete label for the
		// chosen tier from fresh tick state.
		SelectUncompletedTab();
		RefreshTabs();
	}

	private void UpdateLocalizationForTabs() {
		foreach (var tab in tiersTab) {
			tab.Value.UpdateLocalizedText();
		}
	}
	
	private void RefreshGoals(DailyGoalTier tier)
	{
		// The row list is shared by all tiers and only grows, so it is as long as the largest tier
		// seen and its rows are reused when switching tabs.
		if (tierGoalsDesc.Count < numOfGoalsInTiers[tier])
		{
			int goalsOutstanding = numOfGoalsInTiers[tier] - tierGoalsDesc.Count;
			for (int i = 0; i < goalsOutstanding; i++)
			{
				GameObject descObj = NGUITools.AddChild(goalsGrid.gameObject, dailyGoalsDescPrefab);
				tierGoalsDesc.Add(descObj.GetComponent<DailyGoalDescription>());
			}
			goalsGrid.Reposition();
		}

		for (int i = 0; i < numOfGoalsInTiers[tier]; i++)
		{
			// A tier's goals are found as tier × that tier's count + row. SILVER with 3 goals
			// fills rows with goals 3, 4 and 5, numbered 4 to 6.
			int goalIndex = ((int)tier * numOfGoalsInTiers[tier]) + i;
			tierGoalsDesc[i].SetData(MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(goalIndex), goalIndex+1);
		}

		UpdateLocalizationForTabs();
	}

	private void ShowCompletedLabel(bool isShowingComplete)
	{
		NGUITools.SetActive(prizeGroup, !isShowingComplete);
		NGUITools.SetActive(completeGroup, isShowingComplete);
	}

	#region helper functions
	private Color GetTierLabelColor(DailyGoalTier tier)
	{
		switch(tier)
		{
			case DailyGoalTier.BRONZE: return bronzeLabelColor;
			case DailyGoalTier.SILVER: return silverLabelColor;
			case DailyGoalTier.GOLD: return goldLabelColor;
			default: return bronzeLabelColor;
		}
	}
	
	/// <summary>
	/// Selects the uncompleted tab.
	/// </summary>
	private void SelectUncompletedTab()
	{
		// Until every tier has a tab, tiersTab lacks keys that SelectTab would index.
		if (tiersTab.Count < DailyGoalsManager.NUM_OF_GROUPS) { return; }

		int firstIncompleteGoalIndex = -1;
		
		for (int i = 0; i < DailyGoalsManager.NUM_OF_TIERS; i++) 
		{
			if (!MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i).completed)
			{
				firstIncompleteGoalIndex = i;
				break;
			}	
		}
		
		if (firstIncompleteGoalIndex < 0) {SelectTab(DailyGoalTier.GOLD); return;} // if all completed select gold tab
		
		// Dividing by three and casting truncates, so goal 4 gives 1.33 and selects SILVER.
		float tier = firstIncompleteGoalIndex / 3f;

		SelectTab((DailyGoalTier) tier);
	}

	/// <summary>
	/// The tick is set per tier, and the completed label shows the selected tier's state.
	/// </summary>
	private void RefreshTabs()
	{
		if (tiersTab.Count < DailyGoalsManager.NUM_OF_GROUPS) { return; }

		for (int i = 0; i < DailyGoalsManager.NUM_OF_GROUPS; i++)
		{
			// A tier counts as complete when completedGoals for it equals NUM_TIERS_IN_GROUP.
			if (MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.completedGoals(i) == DailyGoalsManager.NUM_TIERS_IN_GROUP)
			{
				tiersTab[(DailyGoalTier) i].CompletedTier(true);
				// show tab as completed
				if (i == (int)currTabSelected) { ShowCompletedLabel(true); }
			}
			else
			{
				tiersTab[(DailyGoalTier) i].CompletedTier(false);
				if (i == (int)currTabSelected) { ShowCompletedLabel(false); }
			}
		}
	}
	
	public void SelectTierTab(Notification n)
	{
		string selectedTier = (string) n.data ["tierSelected"];

		SelectTab(selectedTier);
	}

	private void SelectTab(DailyGoalTier tier)
	{
		SelectTab(tier.ToString());
	}
	
	/// <summary>
	/// Deselecting the previous tab first keeps only one tab highlighted. A name matching no tier
	/// leaves currTabSelected as it was. The comparison ignores case, so the upper-case names sent
	/// by tab clicks match the enum names.
	/// </summary>
	private void SelectTab(string selectedTier)
	{	
		// deselect previous tab.
		tiersTab[currTabSelected].SelectTab(false);

		if (selectedTier.ToUpper() == DailyGoalTier.BRONZE.ToString().ToUpper())
		{
			currTabSelected = DailyGoalTier.BRONZE;
			tiersTab[currTabSelected].SelectTab(true);
		}
		else if (selectedTier.ToUpper() == DailyGoalTier.SILVER.ToString().ToUpper())
		{		
			currTabSelected = DailyGoalTier.SILVER;
			tiersTab[currTabSelected].SelectTab(true);
		}
		else if (selectedTier.ToUpper() == DailyGoalTier.GOLD.ToString().ToUpper())
		{			
			currTabSelected = DailyGoalTier.GOLD;
			tiersTab[currTabSelected].SelectTab(true);
		}
		
		RefreshGoals(currTabSelected);
		// The completed state is read from the tab's tick, so it reflects the last RefreshTabs.
		ShowCompletedLabel(tiersTab[currTabSelected].isComplete);
		// The "##,##" format adds group separators, so 12500 becomes "12,500".
		rewardLabel.text = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.TotalReward((int)currTabSelected).ToString("##,##");
	}
	#endregion
}
