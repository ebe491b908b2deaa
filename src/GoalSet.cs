// A game's list of daily goal definitions: LoadDefinition adds each one to the daily goals manager by slot.
public abstract class GoalSet
{
	public abstract void LoadDefinition();

	protected void AddGoal(GoalInfo goal)
	{
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.AddGoal(goal);
	}
}
