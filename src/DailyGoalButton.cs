/*
 * Shows on the daily goals button how many goals remain in the first unfinished tier, with that
 * tier's medal, and shows a stamp while any goal is open. It recomputes from DailyGoalsManager on
 * Start and whenever "UpdateDailyGoalsButtonState" is posted.
 */
using UnityEngine;

public class DailyGoalButton : MonoBehaviour {

	[SerializeField] private UILabel taskLabel;
	[SerializeField] private UISprite medalIcon;
	[SerializeField] private GameObject stamp; 
	
	string spriteName = "{0}_medal";
	
	void Awake () {
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateDailyGoalsButtonState");
	}
	
	void Start() {		
		UpdateDailyGoalsButtonState();
	}
	
	public void UpdateDailyGoalsButtonState() {
				
		int tier = -1; //starts at -1 so that the first count bumps it to bronze
		int tasksInTier = 0;
		int completedTasksInTier = 0;
		int completedTasks = 0;
		DailyGoalTierManager.DailyGoalTier tierEnum = DailyGoalTierManager.DailyGoalTier.BRONZE;
		
		for (int i = 0; i < DailyGoalsManager.NUM_OF_TIERS; i++) // 9 goals for 3 tiers
		{	
			// Goals are grouped in runs of NUM_TIERS_IN_GROUP, and each new run advances the tier
			// and resets its counters.
			if (i % DailyGoalsManager.NUM_TIERS_IN_GROUP == 0) 
			{
				tier++; //bumped ever 3 tasks because there are 3 tiers - bronze 0, silver 1, gold 2
				tasksInTier = 0;
				completedTasksInTier = 0;
			}
			
			
			tasksInTier++;
			GoalInfo goalInfo = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i);
			
			if (goalInfo.completed)
			{
				completedTasksInTier++;
				completedTasks++;
			}

			// At the end of a run with open goals the loop stops. Example with runs of three:
			// goals 0–3 are done and 4 and 5 are open. At i = 5 the run has 1 of 3 done, so the
			// label reads "2" and tier 1 gives "silver_medal".
			if (tasksInTier == DailyGoalsManager.NUM_TIERS_IN_GROUP && completedTasksInTier < tasksInTier)
			{
				taskLabel.text = (DailyGoalsManager.NUM_TIERS_IN_GROUP-completedTasksInTier).ToString();	
				tierEnum = (DailyGoalTierManager.DailyGoalTier) tier;
				medalIcon.spriteName = string.Format(spriteName,tierEnum.ToString().ToLower());	
				break;
			}
		}
		
		NGUITools.SetActive(stamp, completedTasks < DailyGoalsManager.NUM_OF_TIERS);
		
		// When every goal is done the loop never breaks, so this check sprite replaces the medal.
		if (completedTasks == DailyGoalsManager.NUM_OF_TIERS) medalIcon.spriteName = "check_store-ns";

	}

}
