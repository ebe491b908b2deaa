// Keeps the native plugins that report their state.
using System.Collections.Generic;

public class PluginObserverManager
{
	public enum ObserverType
	{
		AdNetwork,
		Analytics,
		Social,
		Store,
		Other,
	}

	private static PluginObserverManager instance;
	private readonly List<PluginObserver> observers = new List<PluginObserver>();

	public static PluginObserverManager Instance
	{
		get
		{
			// The manager is created on the first read of Instance, and that one instance is kept
			// from then on.
			if (instance == null)
			{
				instance = new PluginObserverManager();
			}
			return instance;
		}
	}

	public void AddObserver(PluginObserver observer)
	{
		// A null observer is ignored, and so is one that was already added, so each observer is
		// held only once.
		if (observer != null && !observers.Contains(observer))
		{
			observers.Add(observer);
		}
	}
}
