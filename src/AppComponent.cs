/// <summary>
/// A service the App starts: created with the game name and the name of the object that receives
/// native callbacks, then told when the app starts, when it may initialise on the main thread, when
/// the server answers and when the app pauses.
/// </summary>
public class AppComponent
{
	protected string componentName;
	protected string gameName;
	protected readonly string GAME_OBJECT_NAME;

	public AppComponent(string gameName, string gameObjectName)
	{
		this.gameName = gameName;
		GAME_OBJECT_NAME = gameObjectName;
		componentName = GetType().Name;
	}

	public string ComponentName
	{
		get { return componentName; }
	}

	/// <summary>
	/// True when the component's set-up (initializeOnMainThread) must run on the main thread.
	/// </summary>
	public virtual bool RunInMainThread
	{
		get { return false; }
	}

	public virtual void onStartApp()
	{
	}

	public virtual void initializeOnMainThread()
	{
	}

	public virtual void onInitialServerUpdate()
	{
	}

	public virtual void onServerUpdate()
	{
	}

	public virtual void onApplicationPause(bool pauseStatus)
	{
	}
}
