using System;
using System.Collections.Generic;
using pririto.storage;
using UnityEngine;

/// <summary>
/// The application object of the first scene. It lives across scenes and drives the start:
/// Awake reads the configs beside it, builds storage, tracking, the server client and the player,
/// and creates the game's components; Start initialises the components, starts the game
/// (startApp) and its backend (initCustomBackend), whose first server reply reaches
/// OnServerUpdatedData and opens the lobby. Update hands server replies back to the main thread.
/// </summary>
public abstract class App : MonoBehaviour
{
	public static AppConfigs Configuration;
	public static Player Player;
	public static StorageManager Storage;
	public static TrackingLibrary Tracker;
	public static ApiRequester ApiRequester;
	public static PurchasesHandler Purchases;

	/// <summary>
	/// Set by the game once the first server reply has been handled.
	/// </summary>
	public static bool initialServerCallDone;

	/// <summary>
	/// Set by the game's startApp the first time it runs.
	/// </summary>
	public static bool appStarted;

	public const string StartTimerName = "App start to data ready";

	private static App instance;
	private static readonly List<AppComponent> components = new List<AppComponent>();
	private bool lobbyRequested;

	public static ApplicationConfig Config
	{
		get { return Configuration.appConfig; }
	}

	public static StoreConfig StoreConfig
	{
		get { return Configuration.storeConfig; }
	}

	/// <summary>
	/// The running game, as named by the app config.
	/// </summary>
	public static GlobalGameNames.GameNames getGame()
	{
		return SlotsApp.game;
	}

	/// <summary>
	/// Whether server traffic is written to the log.
	/// </summary>
	public virtual bool LogServer
	{
		get { return false; }
	}

	/// <summary>
	/// The AppComponent types to create, in order.
	/// </summary>
	public abstract List<Type> GameComponents { get; }

	/// <summary>
	/// The constructor arguments given to every component.
	/// </summary>
	public abstract object[] GameComponentArguments { get; }

	/// <summary>
	/// Stored data keys and the model type each is read into, beside the framework's own.
	/// </summary>
	public abstract Dictionary<string, Type> DataPaths { get; }

	/// <summary>
	/// Called on the main thread after every server update has been applied.
	/// </summary>
	public abstract void OnServerUpdatedData();

	public abstract void startApp();

	/// <summary>
	/// Starts talking to the game's own server: the first player update is sent, and its reply
	/// (or its failure, when the server cannot be reached) completes the start.
	/// </summary>
	public virtual void initCustomBackend()
	{
		DefaultHandler<ServerHandler>.Instance.RequestDataFlush(false);
	}

	/// <summary>
	/// Stops the app's start timer, which logs how long the start took.
	/// </summary>
	protected void sendTimer()
	{
		LoadTimer.Instance.StopTimer(StartTimerName);
	}

	/// <summary>
	/// Tells every component that the first server reply arrived.
	/// </summary>
	public static void InitialUpdateComponents()
	{
		foreach (AppComponent component in components.ToArray())
		{
			Run(component, "onInitialServerUpdate", component.onInitialServerUpdate);
		}
	}

	/// <summary>
	/// Tells every component that a later server reply arrived.
	/// </summary>
	public static void UpdateComponents()
	{
		foreach (AppComponent component in components.ToArray())
		{
			Run(component, "onServerUpdate", component.onServerUpdate);
		}
	}

	/// <summary>
	/// Applies a server reply: called by the server handler on the main thread, it lets the game
	/// react and, the first time, loads the lobby.
	/// </summary>
	public static void ServerDataUpdated()
	{
		if (instance == null)
		{
			return;
		}
		instance.OnServerUpdatedData();
		if (!instance.lobbyRequested)
		{
			instance.lobbyRequested = true;
			SLCWrapper.LoadLevel(Config.gamePathName + "_MainMenu");
		}
	}

	protected virtual void Awake()
	{
		// The app object of a reloaded first scene gives way to the one already running.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		LoadTimer.Instance.StartTimer(StartTimerName, false);

		Configuration = GetComponent<AppConfigs>();
		if (Configuration == null || Configuration.appConfig == null)
		{
			D.LogClientError("App: no AppConfigs with an appConfig beside " + GetType().Name);
			enabled = false;
			return;
		}
		SlotsApp.game = SlotsApp.GetGameEnum(Config.gameName);
		SlotsApp.umbrellaGame = Config.umbrellaGame;

		Storage = new StorageManager(DataPaths);
		Tracker = new TrackingLibrary();
		ApiRequester = new ApiRequester(ApiRequester.ServerUrl(), LogServer);

		Player = ScriptableObject.CreateInstance<Player>();
		Player.Initialize();

		CreateComponents();
	}

	protected virtual void Start()
	{
		if (instance != this)
		{
			return;
		}
		foreach (AppComponent component in components.ToArray())
		{
			if (component.RunInMainThread)
			{
				Run(component, "initializeOnMainThread", component.initializeOnMainThread);
			}
		}
		startApp();
		initCustomBackend();
	}

	protected virtual void Update()
	{
		ApiRequester.DispatchCallbacks();
	}

	/// <summary>
	/// Every lobby or machine load starts the game again, which tells the scene's observers that the data is ready.
	/// </summary>
	protected virtual void OnLevelWasLoaded(int level)
	{
		if (instance == this && (Application.loadedLevelName == Config.gamePathName + "_MainMenu" || Application.loadedLevelName == Config.gamePathName + "_Game"))
		{
			startApp();
		}
	}

	protected virtual void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus && Player != null)
		{
			Player.SaveState();
		}
		foreach (AppComponent component in components.ToArray())
		{
			AppComponent c = component;
			Run(c, "onApplicationPause", () => c.onApplicationPause(pauseStatus));
		}
	}

	protected virtual void OnApplicationQuit()
	{
		if (Player != null)
		{
			Player.SaveState();
		}
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void CreateComponents()
	{
		components.Clear();
		object[] args = GameComponentArguments;
		foreach (Type type in GameComponents)
		{
			try
			{
				components.Add((AppComponent)Activator.CreateInstance(type, args));
			}
			catch (Exception e)
			{
				Exception cause = e.InnerException ?? e;
				D.LogClientError("App: could not create " + type.Name + ": " + cause);
			}
		}
		foreach (AppComponent component in components.ToArray())
		{
			Run(component, "onStartApp", component.onStartApp);
		}
	}

	/// <summary>
	/// A failing component is logged and does not stop the others.
	/// </summary>
	private static void Run(AppComponent component, string step, Action action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			D.LogClientError("App: " + component.ComponentName + "." + step + " failed: " + e);
		}
	}
}
