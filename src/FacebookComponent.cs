/// <summary>
/// Starts the Facebook SDK on the main thread and, once it is ready, tells the views that show
/// the Facebook state to refresh (OnFacebookPluginUpdate).
/// </summary>
public class FacebookComponent : AppComponent
{
	public FacebookComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "FacebookComponent";
	}

	public override bool RunInMainThread
	{
		get { return true; }
	}

	public override void initializeOnMainThread()
	{
		FB.Init(OnInitComplete, null);
	}

	private void OnInitComplete()
	{
		NotificationCenter.DefaultCenter.PostNotification(null, "OnFacebookPluginUpdate");
	}
}
