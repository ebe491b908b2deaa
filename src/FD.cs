using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using pririto.storage;
using UnityEngine;

/// <summary>
/// Feature delegator is for allowing developers to add control to their managers in the project after release
/// to the app store with out needing a new client build or hotfix.
/// The idea is that if your manager supports it usually a knob would be added to that object server side with a real time
/// value that would control if the current active feature will execute or if a default execution will happen.
/// The top level method here demo's how a knob might work but developers can add any type of check here that one would 
/// want to use to control execution at run time but ideally if a knob or previously defined value is fetched it
/// should be passed down in the second level or previous to the call on execute thru use of the overloaded function.
/// Once the povert level knob has been defined then child classes or managers must support the feature by adding a listener
/// that can change something in thier class or call one of there own fuctions in there Awake, Start, etc call.
/// finally the class or manager must also be registered with the early load manager instantiator manager or as the global level
/// registered with the Instantiator manager so that it can be accessed as a unique instance thru the FD's getManager var inner class.
/// and thus conrelled by the listeners and functions it wishes to support.
/// 
/// Note: one may conside this being the pentagon or NSA related to the object or manager and that it doesn't need ot peer into the 
/// inner workings of the manager but could just have its instance for the purpose of its api and knob data if inner workings are important
/// to be known fetch all server logic into the top level and pass them into the second level thus allowing the child classes or managers holding
/// classes or managers to not be privie to any server info at all and thus keeping the process local and minimal to maintain.
/// </summary>
public class FD : MonoSingletonSelfGenerating<FD>
{
	// instance
	
	private static bool created = false;
	/// <summary>
	/// All maps are keyed by the type's hash code, so two types with the same hash would share one
	/// slot.
	/// </summary>
	private Dictionary<int, IFeature> managers = new Dictionary<int, IFeature>();
	private Dictionary<int, Dictionary<string, MethodInfo>> actions = new Dictionary<int, Dictionary<string, MethodInfo>>();
	private Dictionary<string, FeatureListener> listeners = new Dictionary<string, FeatureListener>();
	private Dictionary<int, bool> knobEnable = new Dictionary<int, bool>();
	
	public static void RegisterManager(IFeature featureManager)
	{
		if (MonoSingletonSelfGenerating<FD>.Instance)
			MonoSingletonSelfGenerating<FD>.Instance._RegisterManager(featureManager);
	}

	public static void DeRegisterManager<T>() where T : IFeature
	{
		if (MonoSingletonSelfGenerating<FD>.Instance)
			MonoSingletonSelfGenerating<FD>.Instance._DeRegisterManager<T>();
	}

	public static T GetManager<T>() where T : IFeature
	{
		if (MonoSingletonSelfGenerating<FD>.Instance)
			return MonoSingletonSelfGenerating<FD>.Instance._GetManager<T>();

		return default(T);
	}

	public static bool IsAvailable<T>() where T : IFeature
	{
		if (MonoSingletonSelfGenerating<FD>.Instance)
			return MonoSingletonSelfGenerating<FD>.Instance._IsAvailable<T>();

		return false;
	}

	public static object Execute<T>(string actionName, params object[] actionParams) where T : IFeature
	{
		if (MonoSingletonSelfGenerating<FD>.Instance)
			return MonoSingletonSelfGenerating<FD>.Instance._Execute<T, object>(actionName, null, actionParams);

		return null;
	}

	public static U Execute<T, U>(string actionName, U defaultValue, params object[] actionParams) where T : IFeature
	{
		if (MonoSingletonSelfGenerating<FD>.Instance)
			return MonoSingletonSelfGenerating<FD>.Instance._Execute<T, U>(actionName, defaultValue, actionParams);

		return defaultValue;
	}

	public static U Execute<T, U>(string actionName) where T : IFeature
	{
		return Execute<T, U>(actionName, default(U));
	}

	public static void AddListener<T, U>(string actionName, Action<U> listener) where T : IFeature
	{
		if (MonoSingletonSelfGenerating<FD>.Instance)
			MonoSingletonSelfGenerating<FD>.Instance._AddListener<T, U>(actionName, listener);
	}

	public static void RemoveListener<T, U>(string actionName, Action<U> listener) where T : IFeature
	{
		if (MonoSingletonSelfGenerating<FD>.Instance)
			MonoSingletonSelfGenerating<FD>.Instance._RemoveListener<T, U>(actionName, listener);
	}

	public void _RegisterManager(IFeature featureManager)
	{
		Type type = featureManager.GetType();
		int hashCode = type.GetHashCode(); // you might want to use full name if we get clashes
		// Registering the same type twice keeps the first instance and ignores the second.
		if (managers.ContainsKey(hashCode))
			return;

		managers.Add(hashCode, featureManager);

		Dictionary<string, MethodInfo> methodsHashtable = new Dictionary<string, MethodInfo>();
		MethodInfo[] methods = type.GetMethods();
		foreach (MethodInfo method in methods)
		{
			object[] attrs = method.GetCustomAttributes(typeof(FeatureAction), true);
			if (attrs.Length > 0 && method.IsPublic)
			{
				// Method names are keys, so two overloads both marked FeatureAction make Add
				// throw.
				methodsHashtable.Add(method.Name, method);
			}
		}
		actions.Add(hashCode, methodsHashtable);
	}

	public void _DeRegisterManager<T>() where T : IFeature
	{
		managers.Remove(typeof (T).GetHashCode());
		actions.Remove(typeof(T).GetHashCode());
	}

	public T _GetManager<T>() where T: IFeature
	{
		int hashCode = typeof(T).GetHashCode();

		if (!managers.ContainsKey(hashCode))
			return default(T);

		T retVal = (T)managers[hashCode];
		
		return retVal;
	}

	public bool _IsAvailable<T>() where T: IFeature
	{
		int hashCode = typeof(T).GetHashCode();

		if (!managers.ContainsKey(hashCode) || managers[hashCode] == null)
			return false;
		// A knob only disables; a type with no knob entry falls back to the manager's own
		// IsAvailable.
		if (knobEnable.ContainsKey(hashCode) && !knobEnable[hashCode]) // Check if it's disabled by knobe
			return false;

		return managers[hashCode].IsAvailable; 
	}

	public U _Execute<T, U>(string actionName, U defaultValue, params object[] actionParams) where T : IFeature
	{
		if (!this._IsAvailable<T>())
			return defaultValue; 
	
		Type t = typeof(T);
		int hashCode = t.GetHashCode();
		
		// An unknown action name or too few arguments returns the default without calling
		// anything.
		if (!actions[hashCode].ContainsKey(actionName))
			return defaultValue;
		MethodInfo action = actions[hashCode][actionName];

		T manager = this._GetManager<T>();

		if (actionParams.Length < action.GetParameters().Length)
			return defaultValue;
		object featureVal;
		try 
		{
			featureVal = action.Invoke(manager, actionParams);
		}
		catch (Exception e)
		{
			D.LogClientError("EV", "fd", null, "FeatureDelegator Exception trying to execute ", t.Name ,":", e.Message);
			return defaultValue;
		}
		// Listeners are keyed by "TypeName_action", e.g. "HighRollerManager_toggleHighRollerMode",
		// and fire with the raw result even when it isn't a U.
		string featureListenerIndentifier = string.Format("{0}_{1}", t.Name, actionName);
		if (listeners.ContainsKey(featureListenerIndentifier))
			listeners[featureListenerIndentifier].RunListeners(featureVal);

		// A void action returns null, which is never a U, so the caller gets defaultValue.
		if (featureVal is U)
			return (U)featureVal;
		
		return defaultValue;
	}

	public void _AddListener<T, U>(string actionName, Action<U> listener) where T : IFeature
	{
		string featureListenerIndentifier =
			string.Format("{0}_{1}", typeof(T).Name, actionName);
		if (!listeners.ContainsKey(featureListenerIndentifier))
		{
			listeners.Add(featureListenerIndentifier, new FeatureListener());
		}
		listeners[featureListenerIndentifier].AddListener(listener);
	}

	public void _RemoveListener<T, U>(string actionName, Action<U> listener) where T : IFeature
	{
		string featureListenerIndentifier =
			string.Format("{0}_{1}", typeof(T).Name, actionName);
		if (!listeners.ContainsKey(featureListenerIndentifier))
			return;
		listeners[featureListenerIndentifier].RemoveListener(listener);
		// Empty listener groups are dropped so the lookup in _Execute stays cheap.
		if (listeners[featureListenerIndentifier].listenersCount == 0)
			listeners.Remove(featureListenerIndentifier);
	}

	private void OnDataReady(Notification n)
	{
		Dictionary<string, object> featureConfiguration = App.Storage.getKnobs().getFeatureConfiguration() as Dictionary<string, object>;
		if (featureConfiguration == null)
			return;

		foreach (KeyValuePair<string, object> entry in featureConfiguration)
		{
			bool isEnabled = IsFeatureEnabled(entry.Value as Dictionary<string, object>);
			Type ty = GetTypeFromKnobName(entry.Key);
			if (ty != null)
			{			
				knobEnable[ty.GetHashCode()] = isEnabled;
			}
			else UnityEngine.Debug.LogError("FD knob feature name recived doesn't match with any register manager");
		}
	}

	private bool IsFeatureEnabled(Dictionary<string, object> config)
	{
		if (config == null)
			return true;

		JsonDictionary platformConfig = null;
		// Per-platform settings sit under "a", "i" or "k"; with no config or no entry for this
		// platform the feature stays enabled.
		if (DeviceProperties.Platform == "android" && config.ContainsKey("a"))
			platformConfig = new JsonDictionary(config["a"] as IDictionary);
		else if (DeviceProperties.Platform == "ios" && config.ContainsKey("i"))
			platformConfig = new JsonDictionary(config["i"] as IDictionary);
		else if (DeviceProperties.Platform == "kindle" && config.ContainsKey("k"))
			platformConfig = new JsonDictionary(config["k"] as IDictionary);

		if (platformConfig == null)
			return true;

		bool enableForAllUsers = platformConfig.Contains("allUsers") ? platformConfig.getBool("allUsers") : true;
		float minversionVal = platformConfig.getFloat("v", 0);
		// The client version must parse as a float, or this throws.
		float currentVersionVal = float.Parse(DeviceIdPlugin.GetClientVersion(), CultureInfo.InvariantCulture);
		bool clientPass = enableForAllUsers ? true : AllowedDevices.CompanyDevice();
		// A minimum version of 0 or less means no version limit; e.g. v 2.5 blocks client 2.4.
		bool versionPass = minversionVal > 0 ? currentVersionVal >= minversionVal : true;
		
		return clientPass && versionPass;
	}
	
	/// <summary>
	/// Only knob names listed here can switch a manager; others are logged as errors and skipped.
	/// </summary>
	private Type GetTypeFromKnobName(string name)
	{
		switch (name)
		{
		case "amb": return typeof(AmbassadorManager);
			default: return null;
		}
	}

	private void Awake()
	{
		// Only the first FD persists across scenes; later copies from scene reloads destroy
		// themselves.
		if (!created)
		{
			// this is the first instance - make it persist

			created = true;
			DontDestroyOnLoad(this.gameObject);
			// Detached to root because DontDestroyOnLoad only keeps root objects.
			transform.parent = null; // might need to push down on to here from instantiator manager because only root objects can be persistant

			NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		}
		else
		{
			// this must be a duplicate from a scene reload - DESTROY!

			Destroy(this.gameObject);
		}
	}
}
