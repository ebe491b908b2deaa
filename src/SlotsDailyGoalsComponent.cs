/*SlotsDailyGoalsComponent class*/
public class SlotsDailyGoalsComponent : AppComponent
{
	public SlotsDailyGoalsComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "SlotsDailyGoalComponent";
	}
	
	/// <summary>
	/// Returning true reports that this component's initialization, whose body is empty, belongs on
	/// the main thread.
	/// </summary>
	public override bool RunInMainThread
	{
		get
		{
			return true;
		}
	}
	
	public override void initializeOnMainThread()
	{
	}
}
