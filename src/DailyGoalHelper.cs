// What a game supplies to the daily goals manager: goal availability, parameters, texts, button actions and reward payment.
public abstract class DailyGoalHelper
{
	public abstract bool isDailyGoalsAvailable();
	public abstract bool availableConditions(string goalId, string[] conditions);
	public abstract bool goalIsStillAvailable(GoalInfo goal);
	public abstract object getParameter(string parameter);
	public abstract string getTaskLocalization(ref GoalInfo goal);
	public abstract string getButtonLocalization(ref GoalInfo goal);
	public abstract void UpdateGoal(ref GoalInfo goal);
	public abstract void dispatchAction(GoalInfo goal);
	public abstract void showDailyGoalWindow(GoalInfo goalInfo, int index);
	public abstract void collectReward(decimal reward);
	public abstract string getGoalsDefaultString(GoalInfo goalInfo);
	public abstract string getGoalsButtonDefaultString(GoalInfo goalInfo);
}
