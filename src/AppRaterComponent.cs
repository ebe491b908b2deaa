/*
 * Calls UpdatePrompt.Init with UpdatePromptConfig on the first and every later server update.
 * Subclasses override the virtual properties; the defaults are an empty config, 500 credits, 1 day
 * and 2 launches.
 */
using pririto.storage;

public class AppRaterComponent : AppComponent
{
	public AppRaterComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "AppRaterComponent";
	}
	
	public override void onStartApp()
	{
	}
	
	public override void onInitialServerUpdate()
	{
		ShowUpdatePrompt();
	}
	
	public override void onServerUpdate()
	{
		ShowUpdatePrompt();
	}
	
	private void ShowUpdatePrompt()
	{
		UpdatePrompt.Init(UpdatePromptConfig);
	}
	
	public virtual JsonDictionary UpdatePromptConfig
	{
		get { return new JsonDictionary(); }
	}
	
	public virtual int CreditsForRating
	{
		get { return 500; }
	}
	
	public virtual int DaysUntilPrompt
	{
		get { return 1; }
	}
	
	public virtual int LaunchesUntilPrompt
	{
		get { return 2; }
	}
}
