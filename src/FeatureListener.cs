using System;
using System.Collections.Generic;

/// <summary>
/// A helper class that contains a collection of listeners callbacks. It handles converting the function taking T
/// to a function taking an object.
/// </summary>
public class FeatureListener
{
	/// <summary>
	/// Wrapper lookup is by the delegate itself, so a second Add of the same delegate throws
	/// and equal delegates share one entry.
	/// </summary>
	private Dictionary <Delegate, Action<object>> funcSignatureObj = new Dictionary<Delegate, Action<object>>();
	private List <Action<System.Object>> listeners = new List<Action<object>>();

	public int listenersCount
	{
		get { return this.listeners.Count; }
	}

	public void AddListener<T>(Action<T> func)
	{
		Action<object> onSignalObj = delegate(object obj) {
			if (func == null)
				return;
			// A result of the wrong type reaches the listener as default(T), e.g. 0 for an int
			// listener given a bool.
			T retVal = obj is T ? (T)obj : default(T);
			func(retVal);
		};
		
		funcSignatureObj.Add(func, onSignalObj);
		
		listeners.Add(onSignalObj);
	}

	public void RemoveListener<T>(Action<T> func)
	{
		Delegate key = func;
		if (!funcSignatureObj.ContainsKey(key))
			return;

		listeners.Remove(funcSignatureObj[key]);
		funcSignatureObj.Remove(key);
	}

	public void RunListeners(object result)
	{
		for (int i = 0; i < listenersCount; i++)
			listeners[i].Invoke(result);
	}
}
