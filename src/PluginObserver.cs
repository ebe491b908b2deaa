// A native plugin that reports its state to PluginObserverManager: what kind it is, its name, and
// whether it is initialized and working.
public interface PluginObserver
{
	PluginObserverManager.ObserverType getType();
	string pluginName();
	string errorMessage();
	bool isWorking();
	bool isInitialized();
}
