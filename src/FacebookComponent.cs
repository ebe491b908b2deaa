/// <summary>
/// Starts the Facebook SDK on the main thread and, once it is ready, tells the views that show
/// the Facebook state to refresh (OnFacebookPluginUpdate).
/// </summary>
public class FacebookComponent : AppComponent
{
	private bool initialized;

	public FacebookComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "FacebookComponent";
	}

	public override bool RunInMainThread
	{
		get { return true; }
	}

	public bool Initialized
	{
		get { return initialized; }
	}

	public override void initializeOnMainThread()
	{
		FB.Init(OnInitComplete, null);
	}

	private void OnInitComplete()
	{
		initialized = true;
		NotificationCenter.DefaultCenter.PostNotification(null, "OnFacebookPluginUpdate");
	}
}
