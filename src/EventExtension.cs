// Event dispatch between objects: a listener subscribes to a named event of one dispatcher (or to a global event), and DispatchEvent calls every live subscriber, highest priority first.
using System;
using System.Collections.Generic;
using Com.EpixCode.Util.Events.EpixEvents;
using UnityEngine;

public static class EventExtension
{
	public enum EventStrength { STRONG }

	/// <summary>
	/// Dispatcher key (a component's GameObject), then event name, then subscribers sorted by
	/// descending priority; emptied lists and dictionaries stay in place.
	/// </summary>
	private static readonly Dictionary<object, Dictionary<string, List<EventListener>>> localEvents = new Dictionary<object, Dictionary<string, List<EventListener>>>();
	private static readonly Dictionary<string, List<EventListener>> globalEvents = new Dictionary<string, List<EventListener>>();

	// A component and its GameObject dispatch and listen as one.
	private static object Key(object dispatcher)
	{
		Component component = dispatcher as Component;
		return component != null ? component.gameObject : dispatcher;
	}

	private static bool IsGone(object listener)
	{
		UnityEngine.Object unityObject = listener as UnityEngine.Object;
		// Unity's overloaded == reports a destroyed object as null while the reference itself is
		// not null; plain C# listeners never count as gone.
		return !ReferenceEquals(unityObject, null) && unityObject == null;
	}

	private static void Add(List<EventListener> list, object listener, Action<IEventObject> callback, int priority)
	{
		EventListener s = new EventListener { listener = listener, callback = callback, priority = priority };
		// Inserting before the first lower priority keeps equal priorities in subscription order:
		// with priorities [5, 0, 0], a new 0 is appended and a new 3 goes to index 1.
		int index = list.FindIndex(x => x.priority < priority);
		if (index < 0) list.Add(s); else list.Insert(index, s);
	}

	private static void Remove(List<EventListener> list, object listener, Delegate callback)
	{
		// A null callback drops every subscription of the listener; otherwise method and target
		// are compared, so a freshly built delegate for the same method still matches.
		list.RemoveAll(s => s.listener == listener && (callback == null || (s.callback.Method == callback.Method && s.callback.Target == callback.Target)));
	}

	private static List<EventListener> LocalList(object dispatcher, string eventName, bool create)
	{
		// With no dispatcher there is no list, so subscribing to a null dispatcher silently does
		// nothing.
		if (dispatcher == null) return null;
		object key = Key(dispatcher);
		Dictionary<string, List<EventListener>> events;
		if (!localEvents.TryGetValue(key, out events))
		{
			if (!create) return null;
			events = new Dictionary<string, List<EventListener>>();
			localEvents.Add(key, events);
		}
		List<EventListener> list;
		// When create is false and the event is unknown, list stays null, which every caller
		// checks.
		if (!events.TryGetValue(eventName, out list) && create)
		{
			list = new List<EventListener>();
			events.Add(eventName, list);
		}
		return list;
	}

	private static List<EventListener> GlobalList(string eventName, bool create)
	{
		List<EventListener> list;
		if (!globalEvents.TryGetValue(eventName, out list) && create)
		{
			list = new List<EventListener>();
			globalEvents.Add(eventName, list);
		}
		return list;
	}

	private static void Fire(List<EventListener> list, string eventName, object dispatcher)
	{
		if (list == null) return;
		list.RemoveAll(s => IsGone(s.listener));
		EpixEvents.EventObject e = new EpixEvents.EventObject(eventName, dispatcher);
		// Callbacks run on a copy, so they may subscribe or unsubscribe during dispatch; such
		// changes take effect only from the next dispatch.
		foreach (EventListener s in list.ToArray())
		{
			s.callback(e);
		}
	}

	public static void AddEventListener(this object listener, string eventName, object dispatcher, Action<IEventObject> callback, int priority = 0)
	{
		List<EventListener> list = LocalList(dispatcher, eventName, true);
		if (list != null) Add(list, listener, callback, priority);
	}

	public static void AddEventListener(this object listener, string eventName, object dispatcher, Action<IEventObject> callback, EventStrength strength)
	{
		// The strength is not used; the subscription gets priority 0.
		AddEventListener(listener, eventName, dispatcher, callback, 0);
	}

	public static void AddEventListener(this object listener, string eventName, object dispatcher, Action<IEventObject> callback, EpixEvents.ExecutionOrder order)
	{
		// The order's numeric value becomes the priority; Normal is 0.
		AddEventListener(listener, eventName, dispatcher, callback, (int)order);
	}

	public static void RemoveEventListener(this object listener, string eventName, object dispatcher, Action<IEventObject> callback)
	{
		List<EventListener> list = LocalList(dispatcher, eventName, false);
		if (list != null) Remove(list, listener, callback);
	}

	/// <summary>
	/// Matching is by method and target, so this overload removes subscriptions the same way as the
	/// one above.
	/// </summary>
	public static void RemoveEventListener(this object listener, string eventName, object dispatcher, Action<EpixEvents.EventObject> callback)
	{
		List<EventListener> list = LocalList(dispatcher, eventName, false);
		if (list != null) Remove(list, listener, callback);
	}

	/// <summary>Drops every local and global subscription of the listener.</summary>
	public static void RemoveAllEventListener(this object listener)
	{
		// Walks every dispatcher and event name, so the cost grows with all local subscriptions.
		foreach (Dictionary<string, List<EventListener>> events in localEvents.Values)
		{
			foreach (List<EventListener> list in events.Values) Remove(list, listener, null);
		}
		foreach (List<EventListener> list in globalEvents.Values) Remove(list, listener, null);
	}

	public static void AddGlobalEventListener(this object listener, string eventName, Action<IEventObject> callback, int priority = 0)
	{
		Add(GlobalList(eventName, true), listener, callback, priority);
	}

	public static void RemoveGlobalEventListener(this object listener, string eventName, Action<IEventObject> callback)
	{
		List<EventListener> list = GlobalList(eventName, false);
		if (list != null) Remove(list, listener, callback);
	}

	public static void DispatchEvent(this object dispatcher, string eventName)
	{
		// The list is found by key while the event object carries the raw dispatcher, so
		// dispatching from a component reaches listeners that subscribed on its GameObject.
		Fire(LocalList(dispatcher, eventName, false), eventName, dispatcher);
	}

	public static void DispatchGlobalEvent(this object dispatcher, string eventName)
	{
		// Global lists ignore the dispatcher; it only travels in the event object.
		Fire(GlobalList(eventName, false), eventName, dispatcher);
	}
}
